/*
 * Plain data holder for a plan: id, description, type and its list of Ejercicio entries.
 */
using System;
using System.Collections.Generic;

namespace IxroRex
{
    public class PlanFormativo
    {
        public String Id { get; set; }

        public String Description { get; set; }                   

        public String Type { get; set; }

        public List<Ejercicio> Ejercicios { get; set; }
    }
}
