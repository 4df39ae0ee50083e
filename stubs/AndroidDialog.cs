// Stand-in for the Android native dialog plug-in: a dialog prints its title, message and the answers
// it takes, and stays open until the console start answers it. The answer goes to its listeners as
// the event "complete". Rating opens no store here; the address is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnionAssets.FLE;

namespace UnionAssets.FLE {

	public class CEvent {
		public object dispatcher;
		public object data;
	}

	public class EventDispatcher {

		readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

		public void addEventListener (string eventName, Action<CEvent> handler) {
			if(!listeners.ContainsKey(eventName))
			{
				listeners[eventName] = new List<Action<CEvent>>();
			}
			listeners[eventName].Add(handler);
		}

		public void removeEventListener (string eventName, Action<CEvent> handler) {
			if(listeners.ContainsKey(eventName))
			{
				listeners[eventName].Remove(handler);
			}
		}

		public void dispatch (string eventName, object data) {
			if(listeners.ContainsKey(eventName))
			{
				foreach(var handler in listeners[eventName].ToList())
				{
					handler(new CEvent { dispatcher = this, data = data });
				}
			}
		}
	}
}

public class AndroidPopUp : EventDispatcher {

	/// <summary>The dialogs on screen, the newest last.</summary>
	public static List<AndroidPopUp> open = new List<AndroidPopUp>();
	public string title;
	protected string[] answers;

	protected static T Show<T> (T pop, string title, string message, params string[] answers) where T : AndroidPopUp {
		pop.title = title;
		pop.answers = answers;
		open.Add(pop);
		Console.WriteLine("[dialog] " + title + ": " + message + " (answer " + string.Join(", ", answers) + ")");
		return pop;
	}

	/// <summary>Closes the dialog with one of the answers it takes; false for any other.</summary>
	public virtual bool Answer (string answer) {
		if(!answers.Contains(answer))
		{
			return false;
		}
		open.Remove(this);
		dispatch("complete", answer);
		return true;
	}
}

public class AndroidDialog : AndroidPopUp {
	public static AndroidDialog Create (string title, string message) {
		return Show(new AndroidDialog(), title, message, "YES", "NO");
	}
}

public class AndroidRateUsPopUp : AndroidPopUp {

	string url;

	public static AndroidRateUsPopUp Create (string title, string message, string url) {
		return Show(new AndroidRateUsPopUp { url = url }, title, message, "RATED", "REMIND", "DECLINED");
	}

	public override bool Answer (string answer) {
		if(answer == "RATED")
		{
			Console.WriteLine("[dialog] would open " + url);
		}
		return base.Answer(answer);
	}
}
