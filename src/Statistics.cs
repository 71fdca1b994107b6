/*
 * Defines the serializable Statistic entry, which holds an ID, display text, Show and Expanded
 * flags and a live values reference, and Statistics, a collection that indexes entries by that ID.
 * The values reference is not serialized, so after deserialization it is null until it is set
 * again.
 */
using System;
using System.Collections.ObjectModel;

using Vector.CANalyzer;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    #region Statistic
    [Serializable()]
    public class Statistic
    {
        private UInt32 mnID;
        private String moText;
        private bool mbShow;
        private bool mbExpanded;

        [NonSerialized()]
        private IAFDXStatisticValues moStatisticValues;



        public Statistic(UInt32 nID, String oText) {
            mnID = nID;
            moText = oText;
            // New entries start visible and collapsed.
            mbShow = true;
            mbExpanded = false;
        }


        #region Properties
        public UInt32 ID {
            get {
                return mnID;
            }
        }

        public String Text {
            get {
                return moText;
            }
        }

        public bool Show {
            get {
                return mbShow;
            }
            set {
                mbShow = value;
            }
        }

        public bool Expanded {
            get {
                return mbExpanded;
            }
            set {
                mbExpanded = value;
            }
        }

        public IAFDXStatisticValues StatisticValues {
            get {
                return moStatisticValues ;
            }
            set {
                moStatisticValues = value;
            }
        }
        #endregion Properties

    }
    #endregion Statistic


    #region Statistics
    public class Statistics : KeyedCollection<UInt32, Statistic>
    {
        public Statistics() {
        }


        /// <summary>
        /// Called by the base class when an item is added or replaced. Adding a second item with an
        /// existing ID makes Add throw ArgumentException, and a null item is rejected here with
        /// ArgumentNullException.
        /// </summary>
        protected override UInt32 GetKeyForItem(Statistic oStatistic) {
            if (oStatistic == null) {
                throw new ArgumentNullException("oStatistic");
            }
            return oStatistic.ID;
        }
    }
    #endregion Statistics
}
