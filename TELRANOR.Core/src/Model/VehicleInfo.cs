/*
 * Data-only vehicle record holding vehicle and driver ids, type, number, route text, a latitude
 * and longitude pair and an int IsTravelling value.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class VehicleInfo
    {
        #region properties
        public string SecurityKey { get; set; }
        public Int64 VehicleId { get; set; }
        public Int64 DriverId { get; set; }
        public String VehicleType { get; set; }
        public String VehicleNo { get; set; }
        public string Route { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int IsTravelling { get; set; }
        #endregion
    }
}
