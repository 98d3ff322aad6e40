using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorbenia.eDeskReader.Shared.Dol.Settings
{
    /// <summary>
    /// Jeden deň profilu spúšťania: či sa úloha v ten deň spúšťa a v akom čase.
    /// </summary>
    public class DayConfiguration
    {
        public DayOfWeek Day { get; set; }

        public bool Enabled { get; set; }

        public TimeSpan TimeFrom { get; set; }

        public TimeSpan TimeTo { get; set; } = new TimeSpan(23, 59, 59);

        /// <summary>
        /// Profil na celý týždeň od pondelka po nedeľu, so všetkými dňami vypnutými.
        /// </summary>
        public static List<DayConfiguration> CreateWeek()
        {
            return Enumerable.Range(1, 7).Select(d => new DayConfiguration { Day = (DayOfWeek)(d % 7) }).ToList();
        }
    }
}
