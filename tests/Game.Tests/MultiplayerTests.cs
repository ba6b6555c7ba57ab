using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Two copies of the game (the built start, Host.dll, each in a process of its own with its own PlayerPrefs file and
/// the same relay port) press Multiplayer → Shootout and play a match through the real-time multiplayer stand-in.
/// </summary>
public class MultiplayerTests
{
	// Both copies play these scripts, in real time (the start paces its frames): the intro and title, the
	// Multiplayer menu's Shootout, the handshake and the VS screen, then rounds of walking to their own shooting spot
	// (its hotspot marks it), where the rack hands them a ball, and a jump shot; the rest of the one-minute clock, the
	// leveling screen, the winner's scratch card, the end screen and its Rematch, and the first seconds of the rematch.
	const string Opening = @"look
tap 3D Menus/Main/Multiplayer
wait 1
tap Menus/Multiplayer/Shootout
look
wait 4
look
wait 14
look
";

	const string Round = @"walkto Hotspot(Clone) 6
hold HUD/Controller/Right Button 0.8
wait 2.5
";

	const string Ending = @"look
wait 6
tap Leveling/Continue
wait 3
tap Leveling/Continue
wait 3
tap Leveling/Continue
wait 3
tap Leveling/Continue
wait 2
look
down 85.6 662.4
move 114.4 662.4
move 85.6 691.2
move 114.4 691.2
up
wait 1
tap Reward Screen/Continue
wait 5
look
tap End Game/Multiplayer/Rematch
wait 25
look
";

	/// <summary>
	/// The script with that many shooting rounds, pressing Shootout late by that many seconds (so the other copy waits
	/// under the connecting banner); the wait after the rounds keeps the end screens at the same time in both copies.
	/// </summary>
	static string Script(int rounds, int late)
	{
		StringBuilder s = new StringBuilder("wait " + (15 + late) + "\n").Append(Opening);
		for (int i = 0; i < rounds; i++) s.Append(Round);
		s.Append("wait ").Append((57.6 - late - rounds * 9.47).ToString("F1", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
		return s.Append(Ending).ToString();
	}

	sealed class Copy
	{
		public Process Process;
		public readonly StringBuilder Output = new StringBuilder();
		public string Prefs;

		public string Text
		{
			get { lock (Output) return Output.ToString(); }
		}
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static Copy Start(string hostDll, int port, string name, string script)
	{
		Copy copy = new Copy();
		copy.Prefs = Path.Combine(Path.GetTempPath(), "mp-prefs-" + name + "-" + Guid.NewGuid().ToString("N") + ".txt");
		// The engine's PlayerPrefs file: type, key and value a line, tab separated. The tutorial is done, so the title comes up.
		File.WriteAllText(copy.Prefs, "i\tFinishedTutorial\t1\n");

		ProcessStartInfo psi = new ProcessStartInfo("dotnet");
		psi.ArgumentList.Add(hostDll);
		psi.WorkingDirectory = Path.GetDirectoryName(hostDll);
		psi.UseShellExecute = false;
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		psi.Environment["PLAYERPREFS_PATH"] = copy.Prefs;
		psi.Environment["GPG_RELAY_PORT"] = port.ToString();
		psi.Environment["GPG_PLAYER_NAME"] = name;

		Process p = new Process();
		p.StartInfo = psi;
		p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (copy.Output) copy.Output.AppendLine(e.Data); };
		p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (copy.Output) copy.Output.AppendLine("stderr: " + e.Data); };
		p.Start();
		p.BeginOutputReadLine();
		p.BeginErrorReadLine();
		copy.Process = p;
		p.StandardInput.Write(script);
		p.StandardInput.Close();
		return copy;
	}

	static void Stop(Copy copy)
	{
		if (copy == null) return;
		try { if (!copy.Process.HasExited) copy.Process.Kill(true); } catch (InvalidOperationException) { }
		try { copy.Process.WaitForExit(5000); } catch (InvalidOperationException) { }
		if (File.Exists(copy.Prefs)) File.Delete(copy.Prefs);
	}

	static string First(string log, string pattern)
	{
		Match m = Regex.Match(log, pattern);
		return m.Success ? m.Groups[1].Value : null;
	}

	[Fact]
	public void TwoCopiesPlayAShootoutAndAgreeOnTheScoresAndTheWinner()
	{
		string hostDll = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		Assert.True(File.Exists(hostDll), "the built start is not next to the tests: " + hostDll);

		int port = FreePort();
		Copy alice = null, bob = null;
		try
		{
			// Bob presses Shootout two seconds after Alice. Alice shoots five times, Bob three. Then Bob leaves the
			// rematch through the pause button (its alert answers "Leave"), and Alice looks on.
			alice = Start(hostDll, port, "Alice", Script(5, 0) + "wait 15\nlook\nwait 2\n");
			bob = Start(hostDll, port, "Bob", Script(3, 2) + "tap HUD/Header/Pause Button\nwait 2\nlook\nwait 10\n");

			// Bounded: both scripts take under three minutes; neither copy may run past four.
			Stopwatch clock = Stopwatch.StartNew();
			foreach (Copy c in new[] { alice, bob })
			{
				int remaining = (int)Math.Max(1000, TimeSpan.FromMinutes(4).TotalMilliseconds - clock.ElapsedMilliseconds);
				Assert.True(c.Process.WaitForExit(remaining), "a copy did not finish its script in time:\n" + c.Text);
				c.Process.WaitForExit();
			}

			string a = alice.Text, b = bob.Text;
			string both = "\n--- Alice ---\n" + a + "\n--- Bob ---\n" + b;

			// Alice waits for Bob under the connecting banner, which the new game takes away.
			Assert.Contains("text Connecting/Connecting Text = \"Connecting...\"", a);
			int vs = a.IndexOf("screen VS UI"), end = a.IndexOf("Game Over FinishedShootout");
			Assert.True(vs > 0 && end > vs && !a.Substring(vs, end - vs).Contains("Connecting..."), "the banner goes with the new game" + both);

			// The handshake: each heard the other's READY and ACK, exactly one is the server, the clocks synced.
			foreach (string log in new[] { a, b })
			{
				Assert.Contains("showing matchmaker", log);
				Assert.Contains(">>>>>>>>> Received Opponent Ready!", log);
				Assert.Contains(">>>>>>>>> Got Opponent Ack Message", log);
				Assert.Contains(">>>>>>>>> Handshake complete", log);
				Assert.Contains(">>>>>>>>>>>> Match Ready", log);
			}
			bool aliceServer = a.Contains("we're the server"), bobServer = b.Contains("we're the server");
			Assert.True(aliceServer != bobServer, "exactly one copy must be the server" + both);
			Assert.True(aliceServer ? b.Contains("Clock synced") : a.Contains("Clock synced"), "the client syncs its clock" + both);

			// The VS screen names both players the same way round (server on the left) in both copies.
			string left = aliceServer ? "Alice" : "Bob", right = aliceServer ? "Bob" : "Alice";
			foreach (string log in new[] { a, b })
			{
				Assert.Contains("text VS UI/Left/Name = \"" + left + "\"", log);
				Assert.Contains("text VS UI/Right/Name = \"" + right + "\"", log);
			}

			// The shots: each copy shows the other's shooting spot and replays its grabs and shots.
			foreach (string log in new[] { a, b })
			{
				Assert.Contains(">>>>>>>> Shooting spot", log);
				Assert.Contains(">>>>>>>> Grab Ball", log);
				Assert.Contains(">>>>>>>> Shoot Release Ball", log);
			}

			// The end: both finish the Shootout by the clock and name the same winner for the same scores.
			Assert.True(a.Contains("Game Over FinishedShootout") && b.Contains("Game Over FinishedShootout"), "both copies reach the end of the match" + both);
			string winA = First(a, "Multiplayer WinType: (\\w+)");
			string winB = First(b, "Multiplayer WinType: (\\w+)");
			Assert.NotNull(winA);
			Assert.NotNull(winB);
			// The end screen: server's score on the left, client's on the right, the same in both copies.
			string leftA = First(a, "text End Game/Multiplayer/Header/Left Score/Score Text = \"([0-9]+) pts\"");
			string rightA = First(a, "text End Game/Multiplayer/Header/Right Score/Score Text = \"([0-9]+) pts\"");
			Assert.True(leftA != null && rightA != null, "Alice's end screen" + both);
			Assert.Equal(leftA, First(b, "text End Game/Multiplayer/Header/Left Score/Score Text = \"([0-9]+) pts\""));
			Assert.Equal(rightA, First(b, "text End Game/Multiplayer/Header/Right Score/Score Text = \"([0-9]+) pts\""));
			// The HUD showed the same at the end of play.
			Assert.Contains("text HUD/Header/Score/Score Text = \"" + leftA + "-" + rightA + "\"", a);
			Assert.Contains("text HUD/Header/Score/Score Text = \"" + leftA + "-" + rightA + "\"", b);
			int serverScore = int.Parse(leftA), clientScore = int.Parse(rightA);
			// Every shot was released at the perfect time and pays 10, the last of a rack too (the rack's hotspot is
			// cleared 0.8 s after it leaves the hand); the other copy replayed each release.
			string serverLog = aliceServer ? a : b, clientLog = aliceServer ? b : a;
			Assert.True(serverScore > 0 && clientScore > 0, "both players scored, and each score reached the other copy" + both);
			Assert.Equal(10 * Regex.Matches(clientLog, ">>>>>>>> Shoot Release Ball").Count, serverScore);
			Assert.Equal(10 * Regex.Matches(serverLog, ">>>>>>>> Shoot Release Ball").Count, clientScore);
			string serverWin = serverScore > clientScore ? "Win" : serverScore < clientScore ? "Lose" : "Draw";
			string clientWin = serverWin == "Win" ? "Lose" : serverWin == "Lose" ? "Win" : "Draw";
			Assert.Equal(aliceServer ? serverWin : clientWin, winA);
			Assert.Equal(bobServer ? serverWin : clientWin, winB);
			Assert.Contains("text End Game/Multiplayer/Header/" + (aliceServer ? "Left" : "Right") + " Score/Name = \"You Scored\"", a);
			Assert.Contains("text End Game/Multiplayer/Header/" + (aliceServer ? "Left" : "Right") + " Score/Name = \"Alice Scored\"", b);

			// The rematch: each asked and heard the other ask, and a second match began on both sides.
			foreach (string log in new[] { a, b })
			{
				Assert.Contains(">>>>>>>>>>> Player Wants Rematch", log);
				Assert.Contains(">>>>>>>>> Other player wants rematch", log);
				Assert.True(Regex.Matches(log, ">>>>>>>>>>>> Match Ready").Count >= 2, "the rematch began" + both);
			}

			// Leaving: Bob leaves the rematch, and Alice's copy hears that its opponent left and ends the game.
			Assert.Contains("leaving match", b);
			int rematchStart = a.LastIndexOf(">>>>>>>>>>>> Match Ready");
			Assert.True(a.IndexOf("opponent disconnected", rematchStart) > 0 && a.IndexOf("Game Over Quit", rematchStart) > 0, "Alice hears that Bob left" + both);
		}
		finally
		{
			Stop(alice);
			Stop(bob);
		}
	}
}
