/*
 * Holds process-wide flight simulator settings in static properties and finds simulator and SDK
 * installs by reading the local machine registry. TargetVersion drives VersionLetter, FsxBased and
 * AirportIsSloped. The scenery, airport and taxi point properties hold shared state that other
 * code sets and reads. Each install lookup opens one or more registry keys and returns the first
 * or last value it finds, or an empty string if it finds none. The compiler and terrain tool
 * lookups build on an SDK lookup: they append a subfolder and keep the result only if that folder
 * exists on disk. Nothing is cached, so every read of a path property queries the registry again.
 */
using System;
using WelnoVex.CommonLib;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.Scanners;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using AirportRecord = WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;
using WelnoVex.General.Repositories;
using Microsoft.Win32;

namespace WelnoVex.Flightsim.Helpers
{
    public static class FSEnvironment
    {
      /// <summary>
      /// Base keys opened once in the static constructor for the X64 and X86 hive types; the P3D v4
      /// and v5 lookups open their subkeys from key64 instead of from Registry.LocalMachine.
      /// </summary>
      static RegistryKey key64, key32;

      /// <summary>
      /// Runs before any member is first used, so CurrentAirport, SceneryFile, SceneryConfigPath
      /// and SceneryConfigRepository start non-null; other reference-typed properties such as
      /// FSPath, Title, TaxiPointCollection and the dictionaries stay null until assigned.
      /// </summary>
      static FSEnvironment()
      {
        CurrentAirport = new Airport();
        SceneryFile = new SceneryFile();
        SceneryConfigPath = string.Empty;
        SceneryConfigRepository = new DatRepository<SceneryAreaRecord>();
        key64 = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X64);
        key32 = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X86);
      }

      public static DatRepository<SceneryAreaRecord> SceneryConfigRepository { get; set; }
      /// <summary>
      /// Not set in the static constructor, so it holds the enum's default value until assigned;
      /// VersionLetter, FsxBased and AirportIsSloped read it again on every access.
      /// </summary>
      public static FSVersion TargetVersion { get; set; }

      public static string VersionFolder { get; set; }
      public static string FSPath { get; set; }

      public static string VersionLetter
      {
        get
        {
          // Maps each known version to a short code, for example P34 gives "P4"; any value without
          // a case falls through to "U".
          switch ( TargetVersion )
          {
            case FSVersion.FS9:
              return "9";
            case FSVersion.FSX:
              return "X";
            case FSVersion.P32:
              return "P2";
            case FSVersion.P33:
              return "P3";
            case FSVersion.P34:
              return "P4";
            case FSVersion.P35:
              return "P5";

          }

          return "U";
        }
      }

      public static bool FsxBased
      {
        get
        {
          // FSX and every P3D version from P32 to P35 count as FSX based; FS9 and any value not
          // listed fall through to false.
          switch ( TargetVersion )
          {
            case FSVersion.FSX:
            case FSVersion.P32:
            case FSVersion.P33:
            case FSVersion.P34:
            case FSVersion.P35:
              return true;
          }

          return false;
        }
      }
      
      public static bool FsxCompilerSupportsTransparentRunway { get; set; }

      public static string Title { get; set; }

      public static bool GenerateXmlForInfo { get; set; }

      public static CoordMathMethod CoordMathMethod { get; set; }
      /// <summary>
      /// Created empty in the static constructor, so AirportIsSloped can read Sloped before any
      /// airport is loaded, as long as no caller assigns null.
      /// </summary>
      public static Airport CurrentAirport { get; set; }
      public static SceneryFile SceneryFile { get; set; }

      public static AirportRecord.TaxiPointCollection TaxiPointCollection { get; set; }

      public static string SceneryConfigPath { get; set; }

      public static string SceneryConfigFullPath 
      { 
        // Joins SceneryConfigPath with the fixed file name scenery.cfg; SceneryConfigPathExists
        // tests this file, not the folder.
        get  { return System.IO.Path.Combine(SceneryConfigPath, "scenery.cfg"); }
      }
      
      public static bool SceneryConfigPathExists
      {
        get { return System.IO.File.Exists(SceneryConfigFullPath); }
      }

      public static bool AirportIsSloped
      {
        get
        {
          // True only when the target is P35 and the current airport is flagged as sloped; for
          // every other version the airport flag is ignored.
          return ( ( TargetVersion == FSVersion.P35) && CurrentAirport.Sloped );
        }
      }

      public static string Fs9RegistryPath
      {
        get
        {
          string path = string.Empty;

          // The Wow6432Node key is read first and the plain key second, so when both hold EXE Path
          // the plain key's value wins.
          RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator\9.0");
      
          if (rk != null)
          {
            if (rk.GetValue("EXE Path") != null)
            {
              path = (string)rk.GetValue("EXE Path");
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\flight simulator\9.0");
      
          if (rk != null)
          {
            if (rk.GetValue("EXE Path") != null)
            {
              path = (string)rk.GetValue("EXE Path");
            }
          }

          // Adds a trailing backslash to a found path so callers can append file names directly;
          // an empty result stays empty.
          if (path != string.Empty)
          {
        	  	if (!path.EndsWith (@"\"))
              path += @"\";
          }

          return path;
        }
      }
      
      public static string FsxRegistryPath
      {
        get
        {
          string path = string.Empty;
      
          // Four keys are tried in a fixed order, and the first that holds its value name returns
          // at once without opening the rest. Each key uses its own value name: SetupPath,
          // install_path or AppPath.
          RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator\10.0");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
              return path;
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\flight simulator\10.0");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
              return path;
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\DovetailGames\FSX");
      
          if (rk != null)
          {
            if (rk.GetValue("install_path") != null)
            {
              path = (string)rk.GetValue("install_path");
              return path;
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\Flight Simulator - Steam Edition\10.0");
      
          if (rk != null)
          {
            if (rk.GetValue("AppPath") != null)
            {
              path = (string)rk.GetValue("AppPath");
              return path;
            }
          }
      
          // Reached only when none of the four keys holds its value, so the result is empty here.
          return path;
        }
      }
      
      public static string FsxSdkRegistryPath
      {
        get
        {
          string path = string.Empty;
      
          // As in the FS9 lookup, the plain key is read after the Wow6432Node key and overwrites
          // its value when both exist; no trailing backslash is added here.
          RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Microsoft Games\Flight Simulator X SDK");
      
          if (rk != null)
          {
            if (rk.GetValue("SdkRootdir") != null)
            {
              path = (string)rk.GetValue("SdkRootdir");
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft Games\Flight Simulator X SDK");
      
          if (rk != null)
          {
            if (rk.GetValue("SdkRootdir") != null)
            {
              path = (string)rk.GetValue("SdkRootdir");
            }
          }

          return path;
        }
      }
      
      public static string FsxBglCompRegistryPath
      {
        get
        {
          // Builds on FsxSdkRegistryPath; an empty SDK path is returned unchanged and the
          // directory check is skipped.
          string path = FsxSdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          // Plain string concatenation, not Path.Combine, so the subfolder joins correctly only
          // when the registry value already ends in a backslash.
          path += "Environment Kit\\Bgl Compiler SDK\\";
      
          // The path is kept only if the folder exists now; otherwise the result is empty, the
          // same as when no SDK is registered.
          if (System.IO.Directory.Exists(path))
            return path;
          
          return string.Empty;
        }
      }
      
      public static string FsxShp2VecRegistryPath
      {
        get
        {
          string path = FsxSdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          // Same pattern as the compiler lookup, pointing at the Terrain SDK subfolder of the FSX
          // SDK.
          path += "Environment Kit\\Terrain SDK\\";
      
          if (System.IO.Directory.Exists(path))
            return path;
      
          return string.Empty;
        }
      }

      public static string P3dSdkRegistryPath
      {
        get
        {
          string path = string.Empty;
      
          // Unversioned Prepar3D SDK lookup; the key without Wow6432Node is read second and wins
          // when both hold SetupPath.
          RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\LockheedMartin\Prepar3D_SDK");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\LockheedMartin\Prepar3D_SDK");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }
      
          return path;
        }
      }
      
      public static string P3dBglCompRegistryPath
      {
        get
        {
          // Same rule as the FSX compiler lookup, but based on P3dSdkRegistryPath; an empty SDK
          // path and a missing folder both give an empty string.
          string path = P3dSdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          path += "Environment Kit\\Bgl Compiler SDK\\";
      
          if (System.IO.Directory.Exists(path))
            return path;
      
          return string.Empty;
        }
      }
      
      public static string P3dShp2VecRegistryPath
      {
        get
        {
          // Gives the Terrain SDK folder under P3dSdkRegistryPath, or empty when either the SDK or
          // the folder is missing.
          string path = P3dSdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          path += "Environment Kit\\Terrain SDK\\";
      
          if (System.IO.Directory.Exists(path))
            return path;
      
          return string.Empty;
        }
      }

      /// <summary>
      /// P3D v2
      /// </summary>
      public static string P32RegistryPath
      {
        // Reads SetupPath for Prepar3D v2 from the Wow6432Node key and then from the plain key,
        // with the second overwriting the first when both exist.
        get
        {
          string path = string.Empty;
      
          RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Lockheed Martin\Prepar3D v2");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }
      
          rk = Registry.LocalMachine.OpenSubKey(@"Software\Lockheed Martin\Prepar3D v2");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }
      
          return path;
        }
      }

  public static string P32SdkRegistryPath
  {
    get
    {
      string path = string.Empty;
      
      // SDK counterpart of the v2 install lookup, using the same two keys with an SDK suffix and
      // the same order in which the last value found wins.
      RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Lockheed Martin\Prepar3D v2 SDK");
      
      if (rk != null)
      {
        if (rk.GetValue("SetupPath") != null)
        {
          path = (string)rk.GetValue("SetupPath");
        }
      }
      
      rk = Registry.LocalMachine.OpenSubKey(@"Software\Lockheed Martin\Prepar3D v2 SDK");
      
      if (rk != null)
      {
        if (rk.GetValue("SetupPath") != null)
        {
          path = (string)rk.GetValue("SetupPath");
        }
      }
      
      return path;
    }
  }

  public static string P32BglCompRegistryPath
  {
    get
    {
      string path = P32SdkRegistryPath;
      
      if (path == string.Empty)
        return path;
      
      // Unlike the FSX and unversioned P3D lookups, the v2 SDK keeps its compiler under
      // Environment SDK rather than Environment Kit.
      path += @"Environment SDK\Bgl Compiler SDK\";
      
      if (System.IO.Directory.Exists(path))
        return path;
      
      return string.Empty;
    }
  }
  
  public static string P32Shp2VecRegistryPath
  {
    get
    {
      string path = P32SdkRegistryPath;
      
      if (path == string.Empty)
        return path;
      
      // Returns the Environment SDK folder itself, not a Terrain subfolder, and only if that
      // folder exists.
      path += @"Environment SDK\";
      
      if (System.IO.Directory.Exists(path))
        return path;
      
      return string.Empty;
    }
  }

      /// <summary>
      /// P3D v3
      /// </summary>
        public static string P33RegistryPath
        {
            // Same two-key SetupPath lookup as v2, using the Prepar3D v3 keys.
            get
            {
                string path = string.Empty;

                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Lockheed Martin\Prepar3D v3");

                if (rk != null)
                {
                    if (rk.GetValue("SetupPath") != null)
                    {
                        path = (string)rk.GetValue("SetupPath");
                    }
                }

                rk = Registry.LocalMachine.OpenSubKey(@"Software\Lockheed Martin\Prepar3D v3");

                if (rk != null)
                {
                    if (rk.GetValue("SetupPath") != null)
                    {
                        path = (string)rk.GetValue("SetupPath");
                    }
                }

                return path;
            }
        }


  public static string P33SdkRegistryPath
  {
    get
    {
      string path = string.Empty;
      
      // v3 SDK root, read from the Wow6432Node key and then from the plain key; the last value
      // found is returned.
      RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Lockheed Martin\Prepar3D v3 SDK");
      
      if (rk != null)
      {
        if (rk.GetValue("SetupPath") != null)
        {
          path = (string)rk.GetValue("SetupPath");
        }
      }
      
      rk = Registry.LocalMachine.OpenSubKey(@"Software\Lockheed Martin\Prepar3D v3 SDK");
      
      if (rk != null)
      {
        if (rk.GetValue("SetupPath") != null)
        {
          path = (string)rk.GetValue("SetupPath");
        }
      }
      
      return path;
    }
  }
  
  public static string P33Shp2VecRegistryPath
  {
    get
    {
      string path = P33SdkRegistryPath;
      
      if (path == string.Empty)
        return path;
      
      // Like the v2 terrain lookup, this stops at the Environment SDK folder.
      path += @"Environment SDK\";
      
      if (System.IO.Directory.Exists(path))
        return path;
      
      return string.Empty;
    }
  }

public static string P33BglCompRegistryPath
{
  get
  {
    string path = P33SdkRegistryPath;
      
    if (path == string.Empty)
        return path;
      
    // Appends Bgl Compiler SDK under Environment SDK and returns it only if it exists, so an
    // installed SDK without that folder still gives an empty string.
    path += "Environment SDK\\Bgl Compiler SDK\\";

    if (System.IO.Directory.Exists(path))
        return path;
      
    return string.Empty;
  }
}

      // P3D v4 is 64-bit

      public static string P34RegistryPath
      {
        get
        {
          string path = string.Empty;
      
          // Reads only one key, through key64, with no Wow6432Node fallback; an absent key or a
          // missing SetupPath leaves the result empty.
          RegistryKey rk = key64.OpenSubKey(@"SOFTWARE\Lockheed Martin\Prepar3D v4");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }
      
          return path;
        }
      }

      public static string P34SdkRegistryPath
      {
        get
        {
          string path = string.Empty;

          // v4 SDK root, read from the same base key in the same single-key way.
          RegistryKey rk = key64.OpenSubKey(@"SOFTWARE\Lockheed Martin\Prepar3D v4 SDK");

          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }

          return path;
        }
      }

      public static string P34Shp2VecRegistryPath
      {
        get
        {
          string path = P34SdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          // From v4 on, the terrain and compiler folders are sought under World\Terrain and
          // World\Scenery of the SDK root instead of an Environment folder.
          path += @"World\Terrain\";
      
          if (System.IO.Directory.Exists(path))
            return path;
      
          return string.Empty;
        }
      }
      
      public static string P34BglCompRegistryPath
      {
        get
        {
          string path = P34SdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          // Returns the World\Scenery folder under the v4 SDK only if it exists.
          path += @"World\Scenery\";
      
          if (System.IO.Directory.Exists(path))
            return path;

          return string.Empty;
        }
      }

      // P3D v5 is 64-bit
      
      public static string P35RegistryPath
      {
        get
        {
          string path = string.Empty;
      
          // Single SetupPath read for Prepar3D v5 through key64, done the same way as for v4.
          RegistryKey rk = key64.OpenSubKey(@"SOFTWARE\Lockheed Martin\Prepar3D v5");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }
      
          return path;
        }
      }
      
      public static string P35SdkRegistryPath
      {
        get
        {
          string path = string.Empty;
      
          // v5 SDK root; the tool lookups below append to it without a separator, as the earlier
          // ones do.
          RegistryKey rk = key64.OpenSubKey(@"SOFTWARE\Lockheed Martin\Prepar3D v5 SDK");
      
          if (rk != null)
          {
            if (rk.GetValue("SetupPath") != null)
            {
              path = (string)rk.GetValue("SetupPath");
            }
          }

          return path;
        }
      }

      public static string P35Shp2VecRegistryPath
      {
        get
        {
          string path = P35SdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          // Same World\Terrain layout as v4.
          path += @"World\Terrain\";
      
          if (System.IO.Directory.Exists(path))
            return path;
      
          return string.Empty;
        }
      }
      
      public static string P35BglCompRegistryPath
      {
        get
        {
          string path = P35SdkRegistryPath;
      
          if (path == string.Empty)
            return path;
      
          // Same World\Scenery layout as v4; an empty string means either no SDK or no such
          // folder.
          path += @"World\Scenery\";
      
          if (System.IO.Directory.Exists(path))
            return path;

          return string.Empty;
        }
      }

      public static string GlobalFolder { get; set; }
      public static bool XmlCodeForCompile { get; set; }

      /// <summary>
      /// Lookup tables keyed by int; the static constructor leaves them null, so they stay null
      /// until a caller assigns them.
      /// </summary>
      public static System.Collections.Generic.Dictionary<int, AirportRecord.TaxiwayPoint> TaxipointDictionary { get; set; }
      public static System.Collections.Generic.Dictionary<int, AirportRecord.TaxiwayParking> ParkingDictionary { get; set; }
      public static string CallingApplicationName { get; set; }
    }
}
