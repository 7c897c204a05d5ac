/*
 * Holds one named counter for a classification type and a game event. The type, event and name are
 * fixed by the constructor, and the counter is the only value that can be changed afterwards,
 * through its setter.
 */
using UnityEngine;

public class Statistic {
	private ClassificationManager.ClassificationType mClassificationType;
	private StatisticsManager.GameEvent mGameEvent;
	private string mName;
	private int mCounter;

	public Statistic(ClassificationManager.ClassificationType type, StatisticsManager.GameEvent gameEvent, string name, int counter) {
		mClassificationType = type;
		mGameEvent = gameEvent;
		mName = name;
		mCounter = counter;
	}

	public ClassificationManager.ClassificationType type {
		get {
			return mClassificationType;
		}
	}

	public StatisticsManager.GameEvent gameEvent {
		get {
			return mGameEvent;
		}
	}

	public string name {
		get { 
			return mName;
		}
	}

	public int counter {
		get {
			return mCounter;
		}
		set {
			mCounter = value;
		}
	}
}
