using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Kotodama.Tests {

	/// <summary>The Player program in a process of its own (the game keeps static state), driven by typed commands.</summary>
	public sealed class PlayerSession : IDisposable {
		/// <summary>
		/// A separate process, because the game's static state would leak between tests run in one
		/// process.
		/// </summary>
		readonly Process process;
		public readonly string dataDir;

		/// <summary>Starts the Player with its files in dataDir (a new folder if none), and the server's state in serverState (default: in dataDir).</summary>
		public PlayerSession(string dataDir = null, string serverState = null) {
			this.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "kotodama-test-" + Guid.NewGuid().ToString("N"));
			// Paths are quoted so that folders with spaces reach the Player as one argument.
			string args = "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + this.dataDir + "\"" + (serverState == null ? "" : " \"" + serverState + "\"");
			ProcessStartInfo info = new ProcessStartInfo("dotnet", args) {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
				StandardOutputEncoding = Encoding.UTF8,
			};
			process = Process.Start(info);
			// stderr is read asynchronously so that it cannot fill up and stall the Player. The
			// lock is needed because the handler runs on another thread.
			process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
			process.BeginErrorReadLine();
			// Consumes the start-up output, so that each Send reads only the answer to its own
			// command.
			Started = ReadToPrompt();
		}

		/// <summary>What the Player printed before its first prompt.</summary>
		public string Started { get; private set; }

		readonly StringBuilder errors = new StringBuilder();

		/// <summary>What the game wrote to stderr (exceptions of its messages, errors it logs).</summary>
		public string Errors { get { lock (errors) return errors.ToString(); } }

		/// <summary>A new player registered through create_user and first_download, on the home screen.</summary>
		public static PlayerSession AtHome(string productionName = "Kotodama Pro", int chara = 1) {
			PlayerSession player = new PlayerSession();
			player.Register("Taro", productionName, chara);
			return player;
		}

		/// <summary>The create_user steps as a person taps them (no invitation code), then first_download, the login bonus and the news, to home.</summary>
		public void Register(string userName, string productionName, int chara) {
			CreateUser(userName, productionName, chara);
			GoHome();
		}

		/// <summary>The create_user steps and first_download, to the first scene of the session (the login bonus or the news).</summary>
		public void CreateUser(string userName, string productionName, int chara) {
			Send("input userNameInput " + userName);
			Send("input officeNameInput " + productionName);
			Send("tap step1Btn");
			Send("tap step2Btn");
			Send("tap step3Ch0" + chara + "Btn");
			Send("tap step4Btn");
			Send("tap step5Btn");
			Send("frames 100");
			Send("tap endBtn");
			Send("frames 60");
		}

		/// <summary>From the start of a session: closes the login bonus and the news, to home.</summary>
		public void GoHome() {
			if (Send("scene") == "loginbonus") {
				Send("tap CloseBtn01");
				Send("frames 60");
			}
			if (Send("scene") == "infomation") Send("tap homeButton");
			Send("frames 60");
		}

		/// <summary>In battle2: plays a card while one can be played, else ends the turn (and closes the round's result),
		/// until ended() holds; returns the number of cards played.</summary>
		public int PlayBattle(Func<bool> ended, int steps = 150) {
			int played = 0;
			for (int i = 0; i < steps && !ended(); i++) {
				// A playable card prints as "cardYardListN: cost / ±value". The first one is
				// tapped.
				Match card = Regex.Match(Send("show uiStatusUser"), @"(cardYardList\d): \d+ / [+-]\d+");
				if (card.Success) {
					Send("tap uiStatusUser/" + card.Groups[1].Value);
					played++;
				} else {
					Send("tap turnChangeBtn");
					// Closes a round's result if one is open. Otherwise the tap only reports no
					// object.
					Send("tap optionWindowCtrl/closeButton");
				}
			}
			return played;
		}

		/// <summary>Types one command and returns what the Player printed for it.</summary>
		public string Send(string command) {
			process.StandardInput.WriteLine(command);
			// Flushes so that the Player receives the command before the read waits for its
			// answer.
			process.StandardInput.Flush();
			return ReadToPrompt();
		}

		string ReadToPrompt() {
			StringBuilder sb = new StringBuilder();
			while (true) {
				int c = process.StandardOutput.Read();
				// -1 means the Player has exited. Whatever was read is returned.
				if (c < 0) break;
				sb.Append((char)c);
				// The prompt is "> " at the very start or after a newline, so "> " inside a line
				// does not end the answer. It is removed from the result.
				if (sb.Length >= 2 && sb[sb.Length - 2] == '>' && sb[sb.Length - 1] == ' ' && (sb.Length == 2 || sb[sb.Length - 3] == '\n')) {
					sb.Length -= 2;
					break;
				}
			}
			return sb.ToString().TrimEnd();
		}

		public void Dispose() {
			try {
				process.StandardInput.WriteLine("quit");
				process.StandardInput.Close();
				// Gives the Player 10 s to quit, then kills it. Errors are ignored because the
				// process may already be gone.
				if (!process.WaitForExit(10000)) process.Kill();
			} catch (Exception) {
			}
			process.Dispose();
		}
	}
}
