using System;

namespace Melvivex.Shadow.Core
{
	/// <summary>
	/// CombGUID Implementation.
	/// </summary>
	public static class CombGuidFactory
	{
		/// <summary>
		/// Creates a comb guid.
		/// </summary>
		/// <returns>A unique guid.</returns>
		public static Guid Create()
		{
			// GUID Portion
			var guidArray = Guid.NewGuid().ToByteArray();

			// Date/Time Portion
			var refDate = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			// Only the trailing bytes carry time, so values created close in time sort near each
			// other.
			var now = DateTime.UtcNow;

			// Get the days and milliseconds which will be used to build the byte string 
			var days = new TimeSpan(now.Ticks - refDate.Ticks);
			var msecs = now.TimeOfDay;

			// Convert to a byte array 
			// Note that SQL Server is accurate to 1/300th of a millisecond so we divide by 3.333333
			var daysArray = BitConverter.GetBytes(days.Days);
			// Time of day is counted in units of about 3.33 ms, so calls within one unit share
			// these bytes.
			var msecsArray = BitConverter.GetBytes((long)(msecs.TotalMilliseconds / 3.333333));

			// Reverse the bytes to match SQL Servers ordering 
			Array.Reverse(daysArray);
			Array.Reverse(msecsArray);

			// Copy the bytes into the guid 
			Array.Copy(daysArray, daysArray.Length - 2, guidArray, guidArray.Length - 6, 2);
			// Last six bytes: two low-order bytes of the day count, then four of the time units,
			// both big-endian.
			Array.Copy(msecsArray, msecsArray.Length - 4, guidArray, guidArray.Length - 4, 4);

			return new Guid(guidArray);
		}
	}
}
