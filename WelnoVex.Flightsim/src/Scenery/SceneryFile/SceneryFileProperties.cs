/*
 * Sorts every item of a scenery file into typed lists by its Type tag, so callers can reach
 * airports, buildings, triggers, navaids and the rest without filtering the whole item list. The
 * constructor stores the file, sets the static FSUtil.CurrentSceneryFile to it, creates empty
 * lists, then walks SceneryFile.Items once in order. Some items land in two lists, an umbrella
 * list plus a category list, and navaid tags add to Navaids only when the item is not stock. Items
 * whose tag matches no case go into no list.
 */
using System;
using System.Collections.Generic;

using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryFile {
public class SceneryFileProperties {

		/// <summary>
		/// The file whose Items were sorted; assigning another file later does not re-sort the
		/// lists.
		/// </summary>
		public SceneryFile SceneryFile { get; set; }

		public List<Airport> Airports;
		/// <summary>
		/// Holds plain scenery objects and also every effect, building, library object, beacon,
		/// trigger and windsock, so an item here may also sit in one category list below.
		/// </summary>
		public List<SceneryObject.SceneryObject> SceneryObjects;
		public List<SceneryObject.SceneryObject> Effects;
		public List<SceneryObject.SceneryObject> GenericBuildings;
		public List<SceneryObject.SceneryObject> LibraryObjects;
		public List<SceneryObject.SceneryObject> Triggers;
		public List<SceneryObject.SceneryObject> Beacons;
		public List<SceneryObject.SceneryObject> Windsocks;
		public List<Model> Models;
		public List<ExclusionRectangle> ExclusionRectangles;
		public List<ExtrusionBridge> ExtrusionBridges;
        /// <summary>
        /// Only non-stock DME, navaid, NDB, marker, VOR and waypoint items; stock ones reach at
        /// most their own typed list.
        /// </summary>
        public List<SceneryBase> Navaids;
        public List<Vor> OrphanIls;
        public List<Waypoint> Waypoints;
        public List<Ndb> Ndbs;
        public List<Vor> Vors;

		/************************************/
		/*  public functions                */
		/************************************/

		public SceneryFileProperties(SceneryFile pSceneryFile) {

			SceneryFile = pSceneryFile;

			// The static value is overwritten each time an instance is built, so it names the most
			// recently sorted file.
			FSUtil.CurrentSceneryFile = SceneryFile;

			// The lists must exist before the loop adds to them, and each instance starts from
			// empty lists.
			initialize();

			foreach (SceneryBase s in SceneryFile.Items) {

				// Each case casts directly, so a tag must agree with the item's runtime class or
				// an InvalidCastException is thrown. Example: a FlatRoofBuilding is added to
				// SceneryObjects and GenericBuildings, so the two counts overlap.
				switch (s.Type) {

					case SceneryObjectType.Airport:
						Airports.Add((Airport)s);
						break;

					case SceneryObjectType.SceneryObject:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.Effect:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						Effects.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.GenericBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.FlatRoofBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.MultiSidedBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.PeakedRoofBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.PyramidalBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.RidgeRoofBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.SlantRoofBuilding:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						GenericBuildings.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.LibraryObject:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						LibraryObjects.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.Beacon:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						Beacons.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.Trigger:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						Triggers.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.FuelTrigger:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						Triggers.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.WeatherTrigger:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						Triggers.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.Windsock:
						SceneryObjects.Add((SceneryObject.SceneryObject)s);
						Windsocks.Add((SceneryObject.SceneryObject)s);
						break;

					case SceneryObjectType.ModelData:
						Models.Add((Model)s);
						break;

					case SceneryObjectType.ExclusionRectangle:
						ExclusionRectangles.Add((ExclusionRectangle)s);
						break;

					case SceneryObjectType.ExtrusionBridge:
						ExtrusionBridges.Add((ExtrusionBridge)s);
						break;

					// DME, Navaid and Marker items have no typed list, so a stock one is kept
					// nowhere.
					case SceneryObjectType.DME:
						if (!s.IsStock) Navaids.Add(s);
						break;

					case SceneryObjectType.Navaid:
						if (!s.IsStock) Navaids.Add(s);
						break;

					// Ndbs, Vors and Waypoints take every item with their tag, stock or not, while
					// Navaids takes only the non-stock ones.
					case SceneryObjectType.Ndb:
						if (!s.IsStock) Navaids.Add(s);
						Ndbs.Add((Ndb)s);
						break;

					case SceneryObjectType.Marker:
						if (!s.IsStock) Navaids.Add(s);
						break;

					case SceneryObjectType.Vor:
						if (!s.IsStock) Navaids.Add(s);
						Vors.Add((Vor)s);
						break;

					case SceneryObjectType.Waypoint:
						if (!s.IsStock) Navaids.Add(s);
						Waypoints.Add((Waypoint)s);
						break;

					// The ILS goes to OrphanIls whatever its IsStock value, held as a Vor, and
					// never into Navaids.
					case SceneryObjectType.Ils: // Not an actual XML object.
						OrphanIls.Add((Vor)s);
						break;
				}
			}
		}


		/************************************/
		/*  private functions               */
		/************************************/

		private void initialize() {


			// There is one list per public field; a list left out here would stay null and the
			// first Add to it would throw.
			Airports = new List<Airport>();
			SceneryObjects = new List<SceneryObject.SceneryObject>();
			Effects = new List<SceneryObject.SceneryObject>();
			GenericBuildings = new List<SceneryObject.SceneryObject>();
			LibraryObjects = new List<SceneryObject.SceneryObject>();
			Triggers = new List<SceneryObject.SceneryObject>();
			Beacons = new List<SceneryObject.SceneryObject>();
			Windsocks = new List<SceneryObject.SceneryObject>();
			Models = new List<Model>();
			ExclusionRectangles = new List<ExclusionRectangle>();
			ExtrusionBridges = new List<ExtrusionBridge>();
			Navaids = new List<SceneryBase>();
            OrphanIls = new List<Vor>();
            Waypoints = new List<Waypoint>();
            Ndbs = new List<Ndb>();
            Vors = new List<Vor>();
		}

	}
}
