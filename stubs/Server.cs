// Stands in for the PELDEBEX server cluster and the client's proxy to it: one server, its calendar items kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using PELDEBEX.ServerCluster.Calendar;

namespace PELDEBEX.ServerCluster.Calendar
{
    public class CalendarItem
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
    }

    public class CalendarLong
    {
        public CalendarItem Calendar { get; set; }
        public string TempLoc { get; set; }
    }

    public class CalendarDB
    {
        private readonly Dictionary<Guid, (CalendarItem Item, string Mht)> _items = new();

        public void Save(CalendarItem item, string mht)
        {
            _items[item.Id] = (item, mht);
        }

        public CalendarLong Read(Guid id, bool withFile)
        {
            (CalendarItem item, string mht) = _items[id];
            CalendarLong calendarLong = new CalendarLong { Calendar = item };
            if (withFile)
            {
                calendarLong.TempLoc = Path.Combine(Path.GetTempPath(), id + ".mht");
                File.WriteAllText(calendarLong.TempLoc, mht);
            }
            return calendarLong;
        }
    }
}

namespace PELDEBEX.Client.Access.Proxy
{
    public static class ServerProvider
    {
        public static class Server
        {
            public static CalendarDB CalendarDB { get; } = new();
        }
    }
}
