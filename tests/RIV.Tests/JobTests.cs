/*
 * Writes the key settings and vehicle table into ./scripts, runs host commands through Program.Run
 * and compares all printed text. In the tests' rows the model hash is followed by the rev, speed
 * and steering doors, then the speed factor and the misc door.
 */
using System;
using System.IO;
using Host;
using Xunit;

namespace RIV.Tests
{
	// Each test drives the real script through the stand-in game, as the start does. The tests share
	// ./scripts and the stand-in's static state, and xunit runs the tests of one class one by one.
	public class JobTests
	{
		// keyConfigReader takes the first line that starts with a key, so a test puts its own value
		// in front of these.
		const string Ini = "[Hash Enable]=true\n[Display Key]=H\n[Debug Enable]=false\n[Increase Key]=Add\n[Decrease Key]=Subtract\n[Step]=0.0001\n[Misc Enable]=true\n[Is Misc]=temp\n[Rotation Speed]=0.25\n[Return Speed]=0.1171875\n[Right Return Step]=0.52\n[Left Return Step]=0.48\n";

		static string Run(string ini, string csv, params string[] commands)
		{
			Directory.CreateDirectory("scripts");
			File.WriteAllText("scripts/RIVkeysets.ini", ini);
			File.WriteAllText("scripts/RIVsets.csv", csv);
			StringWriter output = new StringWriter();
			// Game.DisplayText and the host's door lines both go to Console, so output holds both.
			Console.SetOut(output);
			// Each Run creates new Script instances, but Game.Player and Game.HeldKeys are static:
			// enter makes a new Vehicle with its doors at 0, while held keys stay held until a
			// test releases them.
			Program.Run(new StringReader(string.Join("\n", commands)));
			return output.ToString();
		}

		[Fact]
		public void HashDisplayShowsTheModelHash()
		{
			Assert.Equal("42\n", Run(Ini, "", "enter 42", "key H", "key J"));
		}

		[Fact]
		public void HashDisplayNeedsHashEnableAndAVehicle()
		{
			Assert.Equal("", Run("[Hash Enable]=false\n" + Ini, "", "enter 42", "key H"));
			// On foot after leave, neither H nor Add prints, and tick prints no doors line.
			Assert.Equal("", Run("[Debug Enable]=true\n" + Ini, "car,42,0,1,2,0.01,3\n", "enter 42", "leave", "key H", "key Add", "tick"));
		}

		[Fact]
		public void DebugTuningStepsTheMultiplierThatTheSpeedNeedleUses()
		{
			// Add and Subtract move by Step, and the speed needle then shows 1000 × 0.0002 = 0.2,
			// not 1000 × 0.01 from the row.
			Assert.Equal("0.0002\n0.0003\n0.0002\ndoors 0 0.2 0 0 0 0\n", Run("[Debug Enable]=true\n" + Ini, "car,42,9,1,9,0.01,9\n", "enter 42", "key Add", "key Add", "key Subtract", "speed 1000", "tick"));
		}

		[Fact]
		public void RevNeedleFollowsTheRpm()
		{
			Assert.Equal("doors 0.7 0 0 0 0 0\n", Run(Ini, "car,42,0,9,9,0.01,9\n", "enter 42", "rpm 0.7", "tick"));
		}

		[Fact]
		public void SpeedNeedleFollowsSpeedTimesTheRowsFactor()
		{
			Assert.Equal("doors 0 0.5 0 0 0 0\n", Run(Ini, "car,42,9,1,9,0.01,9\n", "enter 42", "speed 50", "tick"));
		}

		[Fact]
		public void MiscGaugeFollowsEngineHealth()
		{
			Assert.Equal("doors 0 0 0 0.8 0 0\n", Run(Ini, "car,42,9,9,9,0.01,3\n", "enter 42", "health 800", "tick"));
		}

		[Fact]
		public void SteeringWheelTurnsWhileHeldAndReturnsToTheMiddle()
		{
			// Held, each tick adds 0.25; released, 0.75 − 0.1171875 = 0.6328125, then 0.5 is
			// expected rather than 0.515625. With both keys held the wheel goes down from 0.5 to
			// 0.25.
			string[] doors = Run(Ini, "car,42,9,9,0,0,9\n", "enter 42", "hold 1093", "tick", "tick", "tick", "release 1093", "tick", "tick",
				"hold 1093", "hold 1092", "tick", "release 1092", "release 1093", "tick", "tick").Split('\n');
			Assert.Equal(new[] { "doors 0.25 0 0 0 0 0", "doors 0.5 0 0 0 0 0", "doors 0.75 0 0 0 0 0", "doors 0.6328125 0 0 0 0 0", "doors 0.5 0 0 0 0 0",
				"doors 0.25 0 0 0 0 0", "doors 0.3671875 0 0 0 0 0", "doors 0.5 0 0 0 0 0", "" }, doors);
		}

		[Fact]
		public void ModelsWithoutARowAndDoorNineAreLeftAlone()
		{
			string[] commands = { "enter 42", "key Add", "rpm 0.7", "speed 50", "health 800", "hold 1093", "tick", "release 1093" };
			string ini = "[Debug Enable]=true\n" + Ini;
			// The #-prefixed line for 42 must not count as its row, so nothing moves and Add
			// prints nothing.
			Assert.Equal("doors 0 0 0 0 0 0\n", Run(ini, "#car,42,0,1,2,0.01,3\n\nnote\ncar,7,0,1,2,0.01,3\n", commands));
			// Door 9 moves no door, though Add still prints.
			Assert.Equal("0.0002\ndoors 0 0 0 0 0 0\n", Run(ini, "car,42,9,9,9,0.01,9\n", commands));
		}
	}
}
