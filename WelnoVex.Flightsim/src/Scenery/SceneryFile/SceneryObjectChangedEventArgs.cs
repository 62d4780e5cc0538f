/*
 * Event data carrying one settable value that says what kind of change happened to a scenery
 * object.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
	using System;
	using WelnoVex.Flightsim.Enumerations;

	public class SceneryObjectChangedEventArgs : EventArgs {

			private ObjectChangedType changeType;
			public ObjectChangedType ChangeType {
				get { return changeType; }
				set { changeType = value; }
			}

		}
}
