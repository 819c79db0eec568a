// Stand-in for NGUI: EventDelegate, the callback lists of buttons, inputs, sliders and popup lists.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	/// <summary>Runs the callback; false when there is none.</summary>
	public bool Execute() {
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Adds a callback to the list unless it is there already (NGUI does the same).</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) {
		if (list == null) return null;
		foreach (EventDelegate del in list) {
			if (del != null && del.mCallback == callback) return del;
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	/// <summary>Runs every callback of the list. An exception is logged and kept in PlayerLoop.errors, as NGUI logs it and goes on.</summary>
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			if (del != null) {
				try {
					del.Execute();
				} catch (Exception e) {
					PlayerLoop.errors.Add(e);
					Console.Error.WriteLine("Exception: " + e);
				}
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}
}
