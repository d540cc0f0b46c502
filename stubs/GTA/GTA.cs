// A stand-in for the game's .NET script host API (namespaces GTA and GTA.Native), which can't be
// had here: only what RIV.cs calls, and what the stand-in game in stubs/Host needs to drive it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GTA
{
	public delegate void KeyEventHandler(object sender, KeyEventArgs e);

	public class KeyEventArgs : EventArgs
	{
		public KeyEventArgs(Keys key)
		{
			Key = key;
		}

		public Keys Key { get; private set; }
	}

	public enum GameKey { }

	public enum VehicleDoor { }

	public class Script
	{
		public event KeyEventHandler KeyDown;
		public event EventHandler Tick;

		public Player Player
		{
			get { return Game.Player; }
		}

		// The host's part: a key press, and a frame.
		public void RaiseKeyDown(Keys key)
		{
			if (KeyDown != null) KeyDown(this, new KeyEventArgs(key));
		}

		public void RaiseTick()
		{
			if (Tick != null) Tick(this, EventArgs.Empty);
		}
	}

	public static class Game
	{
		public static readonly Player Player = new Player();
		public static readonly HashSet<GameKey> HeldKeys = new HashSet<GameKey>();

		public static void DisplayText(string text, int duration)
		{
			Console.WriteLine(text);
		}

		public static bool isGameKeyPressed(GameKey key)
		{
			return HeldKeys.Contains(key);
		}
	}

	public class Player
	{
		public readonly Ped Character = new Ped();
	}

	public class Ped
	{
		// null when on foot.
		public Vehicle CurrentVehicle;

		public bool isInVehicle()
		{
			return CurrentVehicle != null;
		}
	}

	public class Model
	{
		public int Hash;
	}

	public class Door
	{
		public float Angle;
	}

	public class Vehicle
	{
		public readonly Model Model = new Model();
		public float Speed, CurrentRPM, EngineHealth;
		private readonly Door[] doors = { new Door(), new Door(), new Door(), new Door(), new Door(), new Door() };

		public Door Door(VehicleDoor door)
		{
			return doors[(int)door];
		}
	}
}

namespace GTA.Native
{
	// Holds nothing: it is here so that the namespace that RIV.cs names in a using exists.
	internal static class Function { }
}
