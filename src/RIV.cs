/*
 * Drives vehicle door angles as gauges and as a steering indicator. On every tick, four handlers
 * look up the current vehicle's model hash in RIVsets.csv; when a row matches, each reads a door
 * index from its own column and sets that door's angle from engine RPM, speed, engine health or
 * held keys. Switches and tuning values come from RIVkeysets.ini through keyConfigReader, while
 * configReader fetches CSV columns, and both reopen and scan their file on each call. Two key
 * handlers show the model hash and, in debug mode, nudge the shared multiplier field that speed
 * then uses instead of the CSV factor.
 */
using System;
using System.IO;
using GTA;
using GTA.Native;

namespace RIV
{
    class RIV : Script
    {		
		/// <summary>
		/// Speed-to-angle factor that speed uses only in debug mode. debugMode shifts it by the
		/// configured step, so with a step of 0.0001 one increase press makes it 0.0002.
		/// </summary>
		private float multiplier = 0.0001F;
		/// <summary>
		/// Raw game key codes polled on each tick by keyBoardsteer; one lowers the steering door
		/// angle and the other raises it.
		/// </summary>
		private const GameKey decreaseAngleKey = (GameKey)1092;
		private const GameKey increaseAngleKey = (GameKey)1093;
        public RIV()
        {
			// Handlers run independently of each other. If two CSV columns name the same door,
			// each tick handler writes that door's angle in turn within the same tick.
			this.KeyDown += new KeyEventHandler(hashCode);
			this.KeyDown += new KeyEventHandler(debugMode);
			this.Tick += new EventHandler(misc);
			this.Tick += new EventHandler(rev);
			this.Tick += new EventHandler(speed);
			this.Tick += new EventHandler(keyBoardsteer);
        }
		
        private void hashCode(object sender, KeyEventArgs e)
        {
			// A missing or differently written setting yields an empty string, which leaves the
			// feature off. The pressed key's name must match the ini text exactly.
			if (keyConfigReader("[Hash Enable]=", @"./scripts/RIVkeysets.ini").ToLower() == "true")
			{
				if (e.Key.ToString() == keyConfigReader("[Display Key]=", @"./scripts/RIVkeysets.ini") && Player.Character.isInVehicle())
				{
					Game.DisplayText(Player.Character.CurrentVehicle.Model.Hash.ToString(), 7000);
				}
			}			
		}

		private void debugMode(object sender, KeyEventArgs e)
        {
			if (Player.Character.isInVehicle())
			{
				Vehicle my_vehicle = Player.Character.CurrentVehicle;
				string debugConfiguration = keyConfigReader("[Debug Enable]=", @"./scripts/RIVkeysets.ini").ToLower();
				string incKey = keyConfigReader("[Increase Key]=", @"./scripts/RIVkeysets.ini");
				string decKey = keyConfigReader("[Decrease Key]=", @"./scripts/RIVkeysets.ini");
				string step = keyConfigReader("[Step]=", @"./scripts/RIVkeysets.ini");
				// hashString equals the current hash only when RIVsets.csv has a row for this
				// model, so unlisted vehicles ignore these keys.
				string hashString= configReader(my_vehicle.Model.Hash.ToString(), 1, @"./scripts/RIVsets.csv");
				if (debugConfiguration == "true")
				{
					if (Player.Character.CurrentVehicle.Model.Hash.ToString() == hashString)
					{
						if (e.Key.ToString() == incKey)
						{
							// float.Parse throws if [Step] is missing or is not a number.
							multiplier = multiplier + float.Parse(step);
							Game.DisplayText(multiplier.ToString(), 7000);
							return;
						}
						if (e.Key.ToString() == decKey)
						{
							multiplier = multiplier - float.Parse(step);
							Game.DisplayText(multiplier.ToString(), 7000);
							return;
						}
					}
				}
			}
		}

        private void misc(object sender, EventArgs e)
		{
			if(Player.Character.isInVehicle())
			{
				Vehicle my_vehicle = Player.Character.CurrentVehicle;
				string hashString= configReader(my_vehicle.Model.Hash.ToString(), 1, @"./scripts/RIVsets.csv");
				string varString = configReader(my_vehicle.Model.Hash.ToString(), 6, @"./scripts/RIVsets.csv");
				string miscEnable = keyConfigReader("[Misc Enable]=", @"./scripts/RIVkeysets.ini").ToLower();
				if (my_vehicle.Model.Hash.ToString() == hashString && miscEnable == "true")
				{
					// Door indexes outside 0–5 switch this feature off for the vehicle. int.Parse
					// throws if the column is not an integer, while a vehicle with no row never
					// gets here because hashString is then empty.
					int varInt = int.Parse(varString);
					if (varInt != 9 && varInt >= 0 && varInt <= 5)
					{
						string misc = keyConfigReader("[Is Misc]=", @"./scripts/RIVkeysets.ini").ToLower();
						switch (misc)
						{
							case "temp":
							{
								// Either branch leaves the angle at engine health divided by 1000,
								// so 1000 health gives 1.0 and 250 gives 0.25.
								if (my_vehicle.Door((VehicleDoor)varInt).Angle < my_vehicle.EngineHealth/1000)
								{
									my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.EngineHealth/1000;
									break;
								}
								my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.EngineHealth/1000;
								break;
							}
							case "gaz":
							{
								break;
							}
						}
					}
				}
			}
		}

        private void rev(object sender, EventArgs e)
        {
			if(Player.Character.isInVehicle())
			{
				Vehicle my_vehicle = Player.Character.CurrentVehicle;
				string hashString = configReader(my_vehicle.Model.Hash.ToString(), 1, @"./scripts/RIVsets.csv");
				string varString = configReader(my_vehicle.Model.Hash.ToString(), 2, @"./scripts/RIVsets.csv");
				if (my_vehicle.Model.Hash.ToString() == hashString)
				{
					int varInt = int.Parse(varString);
					if (varInt != 9 && varInt >= 0 && varInt <= 5)
					{
						// The door angle tracks CurrentRPM directly, so it is rewritten on every
						// tick.
						if (my_vehicle.Door((VehicleDoor)varInt).Angle < my_vehicle.CurrentRPM)
						{
							my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.CurrentRPM;
							return;
						}
						my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.CurrentRPM;
					}
				}
			}
		}
		
		private void speed(object sender, EventArgs e)
		{
			if (Player.Character.isInVehicle())
			{
				Vehicle my_vehicle = Player.Character.CurrentVehicle;
				string hashString = configReader(my_vehicle.Model.Hash.ToString(), 1, @"./scripts/RIVsets.csv");
				string varString = configReader(Player.Character.CurrentVehicle.Model.Hash.ToString(), 3, @"./scripts/RIVsets.csv");
				string mulString = configReader(Player.Character.CurrentVehicle.Model.Hash.ToString(), 5, @"./scripts/RIVsets.csv");
				string debugConfiguration = keyConfigReader("[Debug Enable]=", @"./scripts/RIVkeysets.ini").ToLower();
				if (Player.Character.CurrentVehicle.Model.Hash.ToString() == hashString)
				{
					int varInt = int.Parse(varString);
					if (varInt != 9 && varInt >= 0 && varInt <= 5)
					{
						// Only the exact text false selects the CSV factor from column 5; true,
						// any other value or an absent setting uses the multiplier field. For
						// example, speed 20 with a factor of 0.02 gives an angle of 0.4.
						if (debugConfiguration == "false")
						{
							if (my_vehicle.Door((VehicleDoor)varInt).Angle < my_vehicle.Speed*float.Parse(mulString))
							{
								my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.Speed*float.Parse(mulString);
								return;
							}
							my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.Speed*float.Parse(mulString);
							return;
						}
						else
						{
							if (my_vehicle.Door((VehicleDoor)varInt).Angle < my_vehicle.Speed*multiplier)
							{
								my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.Speed*multiplier;
								return;
							}
							my_vehicle.Door((VehicleDoor)varInt).Angle = my_vehicle.Speed*multiplier;
						}
					}
				}
			}
		}

		private void keyBoardsteer(object sender, EventArgs e)
        {
			if (Player.Character.isInVehicle())
			{
				Vehicle my_vehicle = Player.Character.CurrentVehicle;
				string hashString= configReader(my_vehicle.Model.Hash.ToString(), 1, @"./scripts/RIVsets.csv");
				string varString= configReader(my_vehicle.Model.Hash.ToString(), 4, @"./scripts/RIVsets.csv");
				if (my_vehicle.Model.Hash.ToString() == hashString)
				{
					int varInt = int.Parse(varString);
					if (varInt != 9 && varInt >= 0 && varInt <= 5)
					{
						string rotationSpeed = keyConfigReader("[Rotation Speed]=", @"./scripts/RIVkeysets.ini");
						string returnSpeed = keyConfigReader("[Return Speed]=", @"./scripts/RIVkeysets.ini");
						string rightReturnStep = keyConfigReader("[Right Return Step]=", @"./scripts/RIVkeysets.ini");
						string leftReturnStep = keyConfigReader("[Left Return Step]=", @"./scripts/RIVkeysets.ini");
						// Held keys take priority over recentering, and each tick moves the angle
						// by [Rotation Speed].
						if (Game.isGameKeyPressed(decreaseAngleKey))
						{
							my_vehicle.Door((VehicleDoor)varInt).Angle -= float.Parse(rotationSpeed);
							return;
						}
						else if (Game.isGameKeyPressed(increaseAngleKey))
						{
							my_vehicle.Door((VehicleDoor)varInt).Angle += float.Parse(rotationSpeed);
							return;
						}
						else if (my_vehicle.Door((VehicleDoor)varInt).Angle != 0.5F)
						{
							if (my_vehicle.Door((VehicleDoor)varInt).Angle >= 0.51F)
							{
								// For example, an angle of 0.70 with a [Return Speed] of 0.05
								// becomes 0.65. It snaps to exactly 0.5 once it reaches [Right
								// Return Step] or below.
								my_vehicle.Door((VehicleDoor)varInt).Angle -= float.Parse(returnSpeed);
								if (my_vehicle.Door((VehicleDoor)varInt).Angle <= float.Parse(rightReturnStep))
								{
									my_vehicle.Door((VehicleDoor)varInt).Angle = 0.5F;
									return;
								}
							}
							else if (my_vehicle.Door((VehicleDoor)varInt).Angle <= 0.49F)
							{
								// Mirrors the right side: the angle rises by [Return Speed] until
								// it reaches [Left Return Step] or above, then snaps to 0.5.
								my_vehicle.Door((VehicleDoor)varInt).Angle += float.Parse(returnSpeed);
								if (my_vehicle.Door((VehicleDoor)varInt).Angle >= float.Parse(leftReturnStep))
								{
									my_vehicle.Door((VehicleDoor)varInt).Angle = 0.5F;
									return;
								}
							}
						}
					}
				}
			}
        }

        /// <summary>
        /// Returns the given column of the first row whose column 1 equals hashCode, or an empty
        /// string when no row matches; lines starting with '#' are comments. The file is opened on
        /// every call, and a missing file throws.
        /// </summary>
        public string configReader(string hashCode, int index, string path)
        {
            string columnFromFile = "";
            string currentLine;
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    bool flag = false;
                    while ((currentLine = streamReader.ReadLine()) != null && flag == false)
                    {
                        if (!currentLine.StartsWith("#"))
                        {
                            string[] lineArray = currentLine.Split(',');
                            // Column 1 of each non-'#' line is the model hash; the first matching
                            // line wins. A line with no comma (a blank one too) is skipped; an
                            // index past the matching row's last column throws.
                            if (lineArray.Length > 1 && lineArray[1] == hashCode)
                            {
                                columnFromFile = lineArray[index];
                                flag = true;
                                break;
                            }
                            // Resetting here keeps the result empty until a row matches, so a scan
                            // that reaches the end of the file returns an empty string.
                            columnFromFile = "";
                            flag = false;
                        }
                    }
                    streamReader.Close();
                }
            }
            return columnFromFile;
        }
        /// <summary>
        /// Returns the rest of the first line that starts with begin, so '[Step]=0.01' yields
        /// '0.01', or an empty string if no line does. Replace removes every occurrence of begin,
        /// not only the prefix, and no whitespace is trimmed, so trailing spaces stay in the value.
        /// </summary>
        public string keyConfigReader(string begin, string path)
        {
            string innerLine;
            string returnString = "";
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    bool flag = false;
                    while ((innerLine = streamReader.ReadLine()) != null && flag == false)
                    {
                        if (innerLine.StartsWith(begin))
                        {
                            returnString = innerLine.Replace(begin, "");
                            streamReader.Close();
                            flag = true;
                            break;
                        }
                    }
                    streamReader.Close();
                }
            }
            return returnString;
        }
    }
}
