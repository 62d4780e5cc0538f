/*
 * Extension methods that turn values into invariant-culture strings for storage and parse them
 * back. On the way out they convert from the units chosen in Common.DefinedUnits to stored units,
 * and on the way in they convert back. Coordinates given as DDM are stored in FSLatitude or
 * FSLongitude decimal form. Lengths entered in feet are divided by FSConvert.FeetPerMeter, and
 * nautical miles are multiplied by 1852. Each DeSerialize method reverses its Serialize partner,
 * and the number parsers return zero for unreadable text instead of throwing.
 */
using System;
using System.Linq;
using System.Globalization;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Helpers
{
   public static class FSSerialize
      {
         public static string Join(this string[] fields, Separator separator)
         {
         // The Separator enum value is used as a character code, so the fields are joined by that
         // single character, and Split below breaks on the same character.
         return String.Join(Unicode2String(separator), fields);
         }

      public static string[] Split(this string data, Separator separator)
         {
         return data.Split(Unicode2Char(separator));
         }

      public static string SerializeLatitude(this string value)
         {
         if (Common.DefinedUnits.Coordinates == CoordinateUnits.Decimal) return value;

         // When units are not decimal, the input is read as DDM text, parsed by FSLatitude and
         // written back in its decimal form.
         FSLatitude latitude = new FSLatitude {DDM = value};

         return latitude.Decimal.Serialize();
         }

      public static string SerializeLongitude(this string value)
         {
         if (Common.DefinedUnits.Coordinates == CoordinateUnits.Decimal) return value;

         FSLongitude longitude = new FSLongitude {DDM = value};

         return longitude.Decimal.Serialize();
         }

      public static string SerializeDimension(this double value)
         {
         if (Common.DefinedUnits.Dimension == DimensionUnits.Feet)
            value /= FSConvert.FeetPerMeter;

         return Serialize(value);
         }

      public static string SerializeAltitude(this double value)
         {
         if (Common.DefinedUnits.Altitude == AltitudeUnits.Feet)
            value /= FSConvert.FeetPerMeter;

         return Serialize(value);
         }

      public static string SerializeParkingRadius(this Double value)
         {
         if (Common.DefinedUnits.Parking == ParkingUnits.Feet)
            value /= FSConvert.FeetPerMeter;

         return Serialize(value);
         }

      public static string SerializeDistance(this Double value)
         {
         switch (Common.DefinedUnits.Distance)
            {
            case DistanceUnits.Feet:
                  value /= FSConvert.FeetPerMeter;
               break;
            case DistanceUnits.NM:
                  // Nautical miles become meters: for example 2 NM is stored as 3704, and
                  // DeSerializeDistance divides by the same 1852.
                  value = value * 1852F;
               break;
            }

         return Serialize(value);
         }

      public static string Serialize(this Double value)
         {
         // Invariant culture keeps the decimal point as a dot whatever the machine's regional
         // settings, and the parsers below rely on that.
         return value.ToString(CultureInfo.InvariantCulture);
         }

      public static string Serialize(this float value)
         {
         return value.ToString(CultureInfo.InvariantCulture);
         }

      public static string Serialize(this int value)
         {
         return value.ToString(CultureInfo.InvariantCulture);
         }

      public static string Serialize(this bool value)
         {
         // Booleans are stored as the single letters T and F.
         return value ? "T" : "F";
         }

      public static string DeSerializeLatitude(this string value)
         {
         if (Common.DefinedUnits.Coordinates == CoordinateUnits.Decimal) return value;

         // Reverse of SerializeLatitude: the stored decimal is parsed, with unreadable text
         // becoming 0, and returned as DDM.
         FSLatitude latitude = new FSLatitude {Decimal = value.DeSerializeDouble()};

         return latitude.DDM;
         }

      public static string DeSerializeLongitude(this string value)
         {
         if (Common.DefinedUnits.Coordinates == CoordinateUnits.Decimal) return value;

         FSLongitude longitude = new FSLongitude {Decimal = value.DeSerializeDouble()};

         return longitude.DDM;
         }

      public static double DeSerializeDimension(this string value)
         {
         double val = value.DeSerializeDouble();

         if (Common.DefinedUnits.Dimension == DimensionUnits.Feet)
            val *= FSConvert.FeetPerMeter;

         return val;
         }

      public static double DeSerializeAltitude(this string value)
         {
         double val = value.DeSerializeDouble();

         if (Common.DefinedUnits.Altitude == AltitudeUnits.Feet)
            val *= FSConvert.FeetPerMeter;

         return val;
         }

      public static double DeSerializeDistance(this string value)
         {
         double val = value.DeSerializeDouble();

         switch (Common.DefinedUnits.Distance)
            {
            case DistanceUnits.Feet:
                  val *= FSConvert.FeetPerMeter;
               break;
            case DistanceUnits.NM:
                  val /= 1852F;
               break;
            }

         return val;
         }

      public static double DeSerializeParkingRadius(this string value)
         {
         double val = value.DeSerializeDouble();

         if (Common.DefinedUnits.Parking == ParkingUnits.Feet)
            val *= FSConvert.FeetPerMeter;

         return val;
         }

      public static bool DeSerializeBool(this string value)
         {
         // Only an exact T reads as true; lower case t, F and any other text give false.
         return value == "T";
         }

      public static float DeSerializeFloat(this string value)
         {
         float tempFloat;

         // Text that is not a number, or is too large for the type, gives 0 instead of an
         // exception; for example "abc" returns 0.
         try
            {
            tempFloat = Single.Parse(value, CultureInfo.InvariantCulture);
            }
         catch (FormatException)
            {
            tempFloat = 0F;
            }
         catch (OverflowException)
            {
            tempFloat = 0F;
            }

         return tempFloat;
         }

      public static int DeSerializeInt(this string value)
         {
         int tempInt;

         // Decimal text such as 1.5 fails integer parsing with a FormatException, so it also
         // becomes 0.
         try
            {
            tempInt = Int32.Parse(value, CultureInfo.InvariantCulture);
            }
         catch (FormatException)
            {
            tempInt = 0;
            }
         catch (OverflowException)
            {
            tempInt = 0;
            }

         return tempInt;
         }

      public static double DeSerializeDouble(this string value)
         {
         double tempDouble;

         try
            {
            tempDouble = Double.Parse(value, CultureInfo.InvariantCulture);
            }
         catch (FormatException)
            {
            tempDouble = 0.0;
            }
         catch (OverflowException)
            {
            tempDouble = 0.0;
            }

         return tempDouble;
         }

      public static string Unicode2String(int uCode)
         {
         // Casts the code straight to a single UTF-16 char and wraps it in a one-character string.
         return ((char)uCode).ToString();
         }

      public static string Unicode2String(Separator separator)
         {
         return Unicode2String((int)separator);
         }

      public static char Unicode2Char(int uCode)
         {
         return (char)uCode;
         }

      public static char Unicode2Char(Separator separator)
         {
         return Unicode2Char((int)separator);
         }

      public static string TypeCode(SceneryObjectType objectType)
         {
         // The enum's int value is zero-padded to at least four digits, so a value of 7 gives
         // 0007, while larger values keep all their digits.
         return ((int)objectType).ToString("0000");
         }
      }
}
