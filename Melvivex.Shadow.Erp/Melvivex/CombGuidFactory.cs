namespace Melvivex
{
    using System;

    /// <summary>
    /// A factory class for creating semi sequentially ordered GUIDs.
    /// </summary>
    public static class CombGuidFactory
    {
        /// <summary>
        /// Creates a new semi sequential GUID.
        /// </summary>
        /// <returns>A semi sequentially ordered GUID.</returns>
        public static Guid Create()
        {
            // The random GUID bytes are kept except the last six, which are overwritten with a
            // timestamp so that values sort roughly by creation time.
            byte[] guidArray = Guid.NewGuid().ToByteArray();
            DateTime baseDate = new DateTime(1900, 1, 1);
            DateTime now = DateTime.UtcNow;

            // Get the days and milliseconds which will be used to build the byte string 
            TimeSpan days = new TimeSpan(now.Ticks - baseDate.Ticks);
            TimeSpan msecs = now.TimeOfDay;

            // Convert to a byte array 
            // Note that SQL Server is accurate to 1/300th of a second so we divide by 3.333333
            byte[] daysArray = BitConverter.GetBytes(days.Days);
            // Time of day is counted in 1/300 second units; for example noon is 43,200,000 ms,
            // giving about 12,960,001.
            byte[] msecsArray = BitConverter.GetBytes((long)(msecs.TotalMilliseconds / 3.333333));

            // Reverse the bytes to match SQL Servers ordering 
            Array.Reverse(daysArray);
            // BitConverter gives little-endian bytes on this platform; reversing puts the most
            // significant byte first.
            Array.Reverse(msecsArray);

            // Copy the bytes into the guid 
            Array.Copy(daysArray, daysArray.Length - 2, guidArray, guidArray.Length - 6, 2);
            // Bytes 10-11 take the low two bytes of the day count and bytes 12-15 the low four
            // bytes of the time count.
            Array.Copy(msecsArray, msecsArray.Length - 4, guidArray, guidArray.Length - 4, 4);

            return new Guid(guidArray);
        }
    }
}
