/*
 * Finds the scenery files that hold an airport with a given ident, and the nearby scenery object
 * files, across the configured scenery areas. Process resets all state, checks the simulator
 * version, and locates the stock airport's area and the layer-1 area. It then runs one of four
 * scan sequences. Airport matches come from name lists in each file, while scenery files are kept
 * when a listed object type lies within 10000 distance units of a reference point. That point is
 * the loaded airport, or, in the two-pass scan, the first airport file found. Results sit in a
 * dictionary keyed by upper-cased full path, so each file is recorded at most once and the first
 * entry wins.
 */
using System;
using System.Collections.Generic;
using WelnoVex.General.Messaging;
using WelnoVex.General.Progress;
using WelnoVex.General.Repositories;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using SystemWrapper.IO;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
	public class SceneryInformationRepository
	{
		public SceneryInformationRepository()
		{
			directoryManager = new DirectoryWrap();
		    
		}

		/// <summary>
		/// Lets a caller supply the directory wrapper in place of the default DirectoryWrap.
		/// </summary>
		public SceneryInformationRepository(IDirectoryWrap pDirectoryManager)
		{
			directoryManager = pDirectoryManager;
		}

		public MessageArgs Process(DatRepository<SceneryAreaRecord> pSceneryConfig, SceneryScanArgs args)
		{
			// Every call starts with empty results and a new filter, so running Process again on
			// one instance discards earlier findings.
			records = new Dictionary<string, FSSceneryInformationRecord>();
			filter = new ScanFileFilter(args);
			sceneryConfig = pSceneryConfig;

#region CheckingFS9Only

			if (filter.Version != FSVersion.FS9 &&
				filter.Version != FSVersion.FSX &&
				filter.Version != FSVersion.P32 &&
				filter.Version != FSVersion.P33 &&
				filter.Version != FSVersion.P34 &&
				filter.Version != FSVersion.P35)
			{
				 MessageArgs errorMessage = new MessageArgs();
				 errorMessage.Status = MessageType.Error;
				 errorMessage.Message = "FS version type" + filter.Version.ToString() + " not valid. Should be FS9, FSX or P3D";
				Message.NewMessage(errorMessage);
				return errorMessage;
			}
#endregion

		    var m = new MessageArgs();

            // The stock airport entry for the scanned ident supplies the file whose directory
            // identifies the stock scenery area.
            stockAirport = FSGlobal.StockAirportList[filter.ScanIdent];
		    stockSceneryArea = GetSceneryAreaFromPath(stockAirport.FileData.DirectoryName);
		    if (stockSceneryArea == null)
		    {
		        // The "SF," prefix is what the controller checks to raise FolderNotFound with the
		        // missing directory.
		        return new MessageArgs
		        {
		            Status = MessageType.Error,
		            Message = "SF," + stockAirport.FileData.DirectoryName
		        };
		    }

            // Layer 1 is taken as the area holding the pre-load files; it may be null, which
            // GetPreLoadFiles checks.
            worldSceneryArea = GetSceneryAreaFromLayer(1);

			switch (filter.ScanType)
			{
				case SceneryScanType.Airports:
					ProcessAirportStockFolderOptions();
					SetReferencePointToLoadedAirport();
					m = ProcessSceneryCfg(sceneryConfig, SceneryScanType.Airports);
					if (m.Status == MessageType.Error){
 						ProgressController.End();
						return m;}
					break;
				// In one pass each file is first tried as an airport file and only otherwise
				// checked for scenery objects near the loaded airport.
				case SceneryScanType.BothOnePass:
					ProcessAirportStockFolderOptions();
					SetReferencePointToLoadedAirport();
					if (filter.IncludeStockFolders)
					{
						GetStockSceneryObjectFiles();
					}
					m = ProcessSceneryCfg(sceneryConfig, SceneryScanType.BothOnePass);
					if (m.Status == MessageType.Error){
 						ProgressController.End();
						return m;}
					break;
				// Airports are gathered first so the reference point can come from an airport file
				// actually found; the scenery pass then measures distances from that airport
				// instead of the loaded one.
				case SceneryScanType.BothTwoPass:
					ProcessAirportStockFolderOptions();
					m = ProcessSceneryCfg(sceneryConfig, SceneryScanType.Airports);
					if (m.Status == MessageType.Error){
 						ProgressController.End();
						return m;}
					SetReferencePointToHighestPriorityAirport();
					if (filter.IncludeStockFolders)
					{
						GetStockSceneryObjectFiles();
					}
					m = ProcessSceneryCfg(sceneryConfig, SceneryScanType.Scenery);
					if (m.Status == MessageType.Error){
 						ProgressController.End();
						return m;}
					break;
				// A scenery-only scan skips the stock and pre-load airport files entirely.
				case SceneryScanType.Scenery:
					SetReferencePointToLoadedAirport();
					m = ProcessSceneryCfg(sceneryConfig, SceneryScanType.Scenery);
					if (m.Status == MessageType.Error){
 						ProgressController.End();
						return m;}
					break;
			}

			return m;
		}

		private MessageArgs ProcessSceneryCfg(DatRepository<SceneryAreaRecord> sceneryConfig,
									 SceneryScanType scanType)
		{
			// Progress advances once per configured area, skipped areas included.
			ProgressController.Start(sceneryConfig.ItemList.Count,5);
			foreach (var sceneryArea in sceneryConfig.ItemList)
			{
				ProgressController.Update();
				// Invalid areas are always skipped. Inactive ones are skipped unless the filter
				// asks for them. Stock areas are skipped here because they are handled by the
				// stock-specific methods.
				if (!sceneryArea.AreaIsValid)
				{
					continue;
				}
				if (!filter.IncludeInActiveSceneryAreas)
				{
					if (!sceneryArea.Active)
					{
						continue;
					}
				}
				if (sceneryArea.IsStockArea)
				{
					continue;
				}
				
				// The first area that fails stops the whole pass and its error is returned.
				MessageArgs mArgs = ProcessArea(sceneryArea, scanType);
				if (mArgs.Status == MessageType.Error)
				{
					ProgressController.End();
					return mArgs;
				}
			}
			ProgressController.End();
			return new MessageArgs(MessageType.OK, "Load Competed OK", string.Empty);
		}

		private MessageArgs ProcessArea(SceneryAreaRecord area, SceneryScanType scanType)
		{
			 
			try
			{
				// Any exception, such as a missing folder, is caught below and reported with the
				// area's ID appended.
				var files = (System.IO.Directory.GetFiles(area.Path));

				foreach (string fullFileName in files)
				{
                    var fInfo = new System.IO.FileInfo(fullFileName);
				    // Only .bgl and .adedis files are considered, compared case-insensitively.
				    var extType = fInfo.Extension.ToLower();
					if (extType != ".bgl" && extType != ".adedis")
					    continue;

					switch (scanType)
					{
                        case SceneryScanType.Airports:
				        {
				            ProcessFileForAirport(area, fullFileName);
				            break;
				        }
					    case SceneryScanType.BothOnePass:
					    {
							// A file that yielded a new airport record is not also checked for
							// scenery objects.
							if (!ProcessFileForAirport(area, fullFileName))
							{
								ProcessFileForScenery(area, fullFileName);
							}
							break;
						}
						case SceneryScanType.BothTwoPass:
						{
							break;
						}
                        case SceneryScanType.Scenery:
                        {
                            ProcessFileForScenery(area, fullFileName);
                            break;
                        }

					}
				}
			}
			catch (Exception ex)
			{
				var errorMessage = new MessageArgs
				{
					Status = MessageType.Error,
					Message = ex.Message + area.AreaID
				};
				Message.NewMessage(errorMessage);
				return errorMessage;
			}
			return new MessageArgs
			{
				Status = MessageType.OK,
				Message = "Area Processed OK"
			};
		}

		private void ProcessAirportStockFolderOptions()
		{
			// Pre-load files are added before the add-on areas, so a path already recorded here is
			// not added again later.
			if (filter.IncludePreLoadFiles)
			{
				GetPreLoadFiles();
			}
			if (filter.IncludeStockFolders)
			{
				GetStockAirportFile();
			}
		}

		public MessageArgs GetPreLoadFiles()
		{
			// Requires the layer-1 area to exist and be active; otherwise a warning is returned
			// and nothing is added.
			if (worldSceneryArea == null || !worldSceneryArea.Active)
			{
				return new MessageArgs(MessageType.Warning, "World Scenery Area is not Active", string.Empty);
			}

			try
			{
				var files = System.IO.Directory.GetFiles(worldSceneryArea.Path);

				foreach (var fullFileName in files)
				{
				    var fInfo = new System.IO.FileInfo(fullFileName);
				    var extType = fInfo.Extension.ToLower();
				    if (extType != ".bgl" && extType != ".adedis")
				        continue;

				    ProcessFileForAirport(worldSceneryArea, fullFileName);
				}
			}
			catch (Exception ex)
			{
				var errorMessage = new MessageArgs
				        {
				            Status = MessageType.Error,
				            Message = ex.Message + worldSceneryArea.AreaID
				        };
				Message.NewMessage(errorMessage);
				return errorMessage;
			}
			return new MessageArgs(MessageType.OK, "Area Processed OK", string.Empty);
		}

		public MessageArgs GetStockAirportFile()
		{
			if (!stockSceneryArea.Active)
				return new MessageArgs(MessageType.Warning, "Stock Scenery Area is not Active", string.Empty);

			var r = new FSSceneryInformationRecord(stockAirport.FileData, stockSceneryArea)
			        {
			            ContainsAirport = true,
			            IsStock = true,
			            Enabled = true,
			            IncludeInLoadAll = true
			        };
            AddRecord(r);
			return new MessageArgs(MessageType.OK, "Area Processed OK", string.Empty);
		}

		public MessageArgs GetStockSceneryObjectFiles()
		{
			if (!stockSceneryArea.Active) return new MessageArgs(MessageType.Warning, "Stock Scenery Area is not Active", string.Empty);
			
			try
			{
				var files = System.IO.Directory.GetFiles(stockSceneryArea.Path);

				foreach (var fullFileName in files)
				{
				    var fInfo = new System.IO.FileInfo(fullFileName);
				    var extType = fInfo.Extension.ToLower();
					if (extType != ".bgl" && extType != ".adedis")
					    continue;
					if (!filter.FileIsValidForStockSceneryObjects(fInfo.Name))
					{
					    continue;
					}
					ProcessFileForScenery(stockSceneryArea, fullFileName);
				}
			}
			catch (Exception ex)
			{
				var errorMessage = new MessageArgs
				{
					Status = MessageType.Error,
					Message = ex.Message + stockSceneryArea.AreaID
				};
				Message.NewMessage(errorMessage);
				return errorMessage;
			}
			return new MessageArgs(MessageType.OK, "Area Processed OK", string.Empty);
		}

		private bool ProcessFileForAirport(SceneryAreaRecord area, string file)
		{
			var fInfo = new System.IO.FileInfo(file);
			var fileName = fInfo.Name;
		    // In a stock area, files the filter does not accept as stock files are not read.
		    if (area.IsStockArea && !filter.FileIsValidStockFile(fileName)){return false;}
			var foundVersion = false;
			var sceneryFile = new SceneryFile.SceneryFile(file, FileType.BGL);
			var namesList = sceneryFile.DecompileAirportsList(file);
			var isStockFile = filter.FileContainsStockAirports(fileName);
			// The first name record whose ICAO ident matches case-insensitively, and whose file is
			// not yet recorded, is added, and the method returns true. If nothing matches or the
			// path is already recorded, it returns false.
			foreach (var airport in namesList)
			{
			    // ReSharper disable once SuspiciousTypeConversion.Global
				if (airport.ICAO.ID.ToUpper() != filter.ScanIdent.ToUpper()) { continue;}

				var r = new FSSceneryInformationRecord(airport.FileData, area)
				        {
				            IsStock = isStockFile,
				            Enabled = fInfo.Extension.ToLower() == ".bgl",
				            ContainsAirport = true,
				            IncludeInLoadAll = true
				        };

                if (!records.ContainsKey(r.FullPath.ToUpper()))
                {
                    records.Add(r.FullPath.ToUpper(), r);
                    foundVersion = true;
                    break;
                }
			}
		    return foundVersion;
		}

 		private void ProcessFileForScenery(SceneryAreaRecord area, string file)
		{
            if (records.ContainsKey(file.ToUpper()))
            {
                return;
            }
            var fInfo = new System.IO.FileInfo(file);
			var sFile = new SceneryFile.SceneryFile(file, FileType.BGL);
			sFile.Decompile(DecompileType.SceneryObjects);
			var hasEntry = false;
		    foreach (SceneryObject.SceneryBase obj in sFile.Items)
		    {
		        // Only these object types count toward including the file; any other type is
		        // ignored whatever its position.
		        switch (obj.Type)
		        {
		            case SceneryObjectType.SceneryObject:
		            case SceneryObjectType.Effect:
		            case SceneryObjectType.GenericBuilding:
		            case SceneryObjectType.FlatRoofBuilding:
		            case SceneryObjectType.SlantRoofBuilding:
		            case SceneryObjectType.PeakedRoofBuilding:
		            case SceneryObjectType.RidgeRoofBuilding:
		            case SceneryObjectType.PyramidalBuilding:
		            case SceneryObjectType.MultiSidedBuilding:
		            case SceneryObjectType.LibraryObject:
		            case SceneryObjectType.FuelTrigger:
		            case SceneryObjectType.Windsock:
		            case SceneryObjectType.Beacon:
		            case SceneryObjectType.ExclusionRectangle:
		            case SceneryObjectType.Jetway:
		            case SceneryObjectType.TowerObject:
		            case SceneryObjectType.VisualModel:
		                if (ObjectIsOnAirport(obj))
		                {
		                    var r = new FSSceneryInformationRecord(sFile.FileInfo, area)
		                    {
		                        Enabled = fInfo.Extension.ToLower() == ".bgl",
		                        IsStock = area.IsStockArea,
		                        ContainsAirport = false,
		                        IncludeInLoadAll = true
		                    };

		                    if (!records.ContainsKey(r.FullPath.ToUpper()))
		                    {
		                        records.Add(r.FullPath.ToUpper(), r);
		                        break;
		                    }
		                    hasEntry = true;
		                }
		                break;
		        }
		        if (hasEntry)
		        {
		            return;
		        }
		    }
		}

		/// <summary>
		/// Returns false when a record with the same upper-cased path already exists, leaving the
		/// earlier record in place.
		/// </summary>
		private bool AddRecord(FSSceneryInformationRecord record)
		{
			if (!records.ContainsKey(record.FullPath.ToUpper()))
			{
				records.Add(record.FullPath.ToUpper(), record);
				return true;
			}
		    return false;
		}

		private int GetSceneryAreaLayerFromPath(string path)
		{
			// Configured area paths end in a backslash, so one is appended before comparing;
			// "C:\Scenery\World" becomes "C:\Scenery\World\".
			if (!path.EndsWith("\\"))
			{
				path += "\\";
			}
			foreach (var area in sceneryConfig.ItemList)
			{
				if (area.Path.ToUpper() == path.ToUpper())
				{
					return area.Layer;
				}
			}
			// -1 means no configured area has this path.
			return -1;
		}
		
		private string GetSceneryAreaPathFromLayer(int Layer)
		{
			// The first area with the layer wins if several share it; an empty string means none
			// matched.
			foreach (var area in sceneryConfig.ItemList)
			{
				if (area.Layer == Layer)
				{
					return area.Path;
				}
			}
			return string.Empty;
		}
		
		private SceneryAreaRecord GetSceneryAreaFromPath(string path)
		{
			if (!path.EndsWith("\\"))
			{
				path += "\\";
			}
			foreach (var area in sceneryConfig.ItemList)
			{
				// Either separator may appear (Mono gives '/' in file paths), so both are compared
				// as '\'.
				if (area.Path.Replace('/', '\\').ToUpper() == path.Replace('/', '\\').ToUpper())
				{
					return area;
				}
			}
			// Null here makes Process return the "SF," error.
			return null;
		}

		private SceneryAreaRecord GetSceneryAreaFromLayer(int Layer)
		{
			foreach (var area in sceneryConfig.ItemList)
			{
				if (area.Layer == Layer)
				{
					return area;
				}
			}
			return null;
		}
		private void SetReferencePointToLoadedAirport()
		{
			filter.ReferencePoint.Latitude.Decimal = FSEnvironment.CurrentAirport.ARP.Latitude.Decimal;
			filter.ReferencePoint.Longitude.Decimal = FSEnvironment.CurrentAirport.ARP.Longitude.Decimal;
		}

		private void SetReferencePointToHighestPriorityAirport()
		{
            foreach (var fileRecord in Records)
            {
                if (!fileRecord.ContainsAirport){continue;}
                var fp = new SceneryFile.SceneryFile(fileRecord.FullPath, FileType.BGL);
                fp.Decompile(DecompileType.Full);
                var ap = fp.GetSingleAirport(filter.ScanIdent);
                filter.ReferencePoint.Latitude.Decimal = ap.ARP.Latitude.Decimal;
                filter.ReferencePoint.Longitude.Decimal = ap.ARP.Longitude.Decimal;
                break;
            }
		}

		private bool ObjectIsOnAirport(SceneryObject.SceneryBase sceneryObject)
		{
			var fsP = new FSPoint();

			// Exclusion rectangles need SetBasePosition before their Position is read; other
			// objects use Position directly.
			if (sceneryObject.Type == SceneryObjectType.ExclusionRectangle)
			{
				var er = (SceneryObject.ExclusionRectangle)sceneryObject;
				er.SetBasePosition();
				fsP = er.Position;
			}
			else
			{
				fsP = sceneryObject.Position;
			}

			// The limit is 10000 in whatever units DistanceBetweenPoints returns for the
			// configured method.
			return (FSCoordMath.DistanceBetweenPoints(fsP, filter.ReferencePoint,
				FSEnvironment.CoordMathMethod) <= 10000);
		}

		public List<FSSceneryInformationRecord> Records
		{
			get
			{
				// A new sorted list is built on every read, so changing the list does not change
				// the stored records.
				var l = new List<FSSceneryInformationRecord>();
                foreach (var kvp in records){l.Add(kvp.Value);}
				l.Sort();
				return l;
			}
		}

		public ScanFileFilter Filter
		{
			get { return filter; }
		}
		
		private System.Collections.Generic.Dictionary<string, FSSceneryInformationRecord> records;
		private ScanFileFilter filter;
        private DatRepository<SceneryAreaRecord> sceneryConfig;
		private readonly IDirectoryWrap directoryManager;
	    private FSNameRecord stockAirport;
	    private SceneryAreaRecord stockSceneryArea;
	    private SceneryAreaRecord worldSceneryArea;

	}
}
