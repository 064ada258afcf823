/*
 * Plain data holder for one exercise: id, numeric timestamp, type text, description and flag.
 */
using System;

namespace IxroRex
{
    public class Ejercicio
    {
        public String Id { get; set; }
        public Int64 Timestamp { get; set; }

        public String PfType { get; set; }
        public String Description { get; set; }

        public String Flag { get; set; }

    }
}
