using System;
using System.Collections.Generic;

namespace time.track.logic
{
    /// <summary>
    /// A geofence of a zone: a circle (one centre and a radius in metres) or a polygon of points.
    /// </summary>
    public class Polygons
    {
        public Guid idPolygons { get; set; }
        public string idZones { get; set; }
        public string type { get; set; }
        public string radius { get; set; }
        public List<Coordinates> coordinates { get; set; }
    }

    /// <summary>
    /// One point as "latitude,longitude".
    /// </summary>
    public class Coordinates
    {
        public string coordinates { get; set; }
    }
}
