using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Kotodama.Tests {

	/// <summary>Master and user rows for rule tests that run the game's classes in this process (collection "game in this process").</summary>
	public static class GameData {
		static GameData() {
			// One new temp folder per test process, so the master files written here go to no
			// other run's files.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "kotodama-rules-" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>Puts these rows in the game's master file of the table, as the initialize scene stores them.</summary>
		public static void Master<T>(params T[] rows) {
			KotodamaFileManager.writeEncFile(rows.ToList(), "data", typeof(T).ToString());
			// The private static cache keeps loaded tables under key 0. Dropping this table makes
			// the next read load the rows just written.
			var cache = (Dictionary<int, Dictionary<string, object>>)typeof(KotodamaDataManager).GetField("cache", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			if (cache != null && cache.ContainsKey(0)) cache[0].Remove(typeof(T).ToString());
		}

		/// <summary>A user with these rows set (the rest empty), cached as the game caches its own user's data.</summary>
		public static UserDataSet User(Action<UserDataSet> fill) {
			UserDataSet user = new UserDataSet();
			foreach (FieldInfo f in typeof(UserDataSet).GetFields()) {
				// Every generic (list) field gets an empty instance, so fill and the game can Add
				// and iterate without null checks.
				if (f.FieldType.IsGenericType) f.SetValue(user, Activator.CreateInstance(f.FieldType));
			}
			user.u_user.Add(new u_User { id = 1, charaId = 1 });
			fill(user);
			KotodamaDataManager.CacheUserDataSet(user, 1);
			return user;
		}
	}
}
