/*
 * checks how the game starts from a fresh data folder. A new player session passes through
 * initialize to the create-user scene, while a game whose server is gone before Start stays in
 * initialize, sets a nonzero error number and shows an error message.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Kotodama.Tests {

	public class StartTests {
		[Fact]
		public void ANewPlayerGoesThroughInitializeToCreateUser() {
			using (PlayerSession player = new PlayerSession()) {
				Assert.Equal("scene: create_user", player.Started);
				Assert.Equal("create_user", player.Send("scene"));
			}
		}
	}

	/// <summary>
	/// xunit runs the classes of one collection one after another, so tests sharing the in-process
	/// game never overlap
	/// </summary>
	[Collection("game in this process")]
	public class StartWithoutServerTests {
		[Fact]
		public void WithTheServerStoppedTheGameStaysInInitializeWithTheError() {
			using (KotodamaPlayer player = new KotodamaPlayer(Path.Combine(Path.GetTempPath(), "kotodama-test-" + Guid.NewGuid().ToString("N")))) {
				// the server is disposed before Start, so initialize has nothing to reach
				player.server.Dispose();
				player.Start();

				Assert.Equal("initialize", player.Scene);
				Assert.False(InitializeMain.Initialize());
				Assert.NotEqual(0, SingletonMonoBehaviour<KotodamaHttpServer>.instance.errNo);
				Assert.StartsWith("通信エラー", player.Execute("show messageLabel"));
			}
		}
	}
}
