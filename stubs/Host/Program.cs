// A stand-in for the game: it creates every Script class of the RIV assembly, as the game's script
// host does, and drives them from commands on standard input, one a line (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GTA;

namespace Host
{
	/// <summary>
	/// Creates each Script subclass found in RIV, then reads one command a line: some set vehicle
	/// or held-key state, key and tick reach every script, and in-vehicle ticks print six door
	/// angles.
	/// </summary>
	public static class Program
	{
		static void Main()
		{
			Run(Console.In);
		}

		public static void Run(TextReader input)
		{
			List<Script> scripts = new List<Script>();
			foreach (Type type in Assembly.Load("RIV").GetTypes())
			{
				if (type.IsSubclassOf(typeof(Script)))
				{
					scripts.Add((Script)Activator.CreateInstance(type));
				}
			}
			Ped ped = Game.Player.Character;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string[] word = line.Split(' ');
				switch (word[0])
				{
					case "enter":
						ped.CurrentVehicle = new Vehicle();
						ped.CurrentVehicle.Model.Hash = int.Parse(word[1]);
						break;
					case "leave":
						ped.CurrentVehicle = null;
						break;
					case "speed":
						ped.CurrentVehicle.Speed = float.Parse(word[1], CultureInfo.InvariantCulture);
						break;
					case "rpm":
						ped.CurrentVehicle.CurrentRPM = float.Parse(word[1], CultureInfo.InvariantCulture);
						break;
					case "health":
						ped.CurrentVehicle.EngineHealth = float.Parse(word[1], CultureInfo.InvariantCulture);
						break;
					case "key":
						Keys key = (Keys)Enum.Parse(typeof(Keys), word[1]);
						scripts.ForEach(script => script.RaiseKeyDown(key));
						break;
					case "hold":
						Game.HeldKeys.Add((GameKey)int.Parse(word[1]));
						break;
					case "release":
						Game.HeldKeys.Remove((GameKey)int.Parse(word[1]));
						break;
					case "tick":
						scripts.ForEach(script => script.RaiseTick());
						if (ped.isInVehicle())
						{
							string doors = "doors";
							for (int i = 0; i <= 5; i++)
							{
								doors += " " + ped.CurrentVehicle.Door((VehicleDoor)i).Angle.ToString(CultureInfo.InvariantCulture);
							}
							Console.WriteLine(doors);
						}
						break;
					default:
						Console.WriteLine("unknown command: " + line);
						break;
				}
			}
		}
	}
}
