/*
 * Carries one task snapshot: the identifiers uavId, prjId and taskId, counters for sortie, flight
 * time and voyage, a landing time, and host details held as strings. Every property passes
 * straight through to its private field with no validation, and none is computed from another. For
 * example, curFlightTime and flightTime stay independent unless a caller keeps them in step.
 */
using System;

namespace HostShare.Cloud.DataModel
{
    public class TaskInfo
    {
        private string _uavId;
        private string _uavType;
        private string _uavModel;
        private string _prjId;
        private string _prjName;
        private string _taskId;
        /// <summary>
        /// The counters are int, so each starts at 0 and can hold up to int.MaxValue (2147483647).
        /// No setter rejects negative values.
        /// </summary>
        private int _sortie;
        private int _flightTime;
        private int _voyage;
        /// <summary>
        /// landTime is a non-nullable DateTime, unlike the nullable expiry and creation fields in
        /// the sibling classes. An unassigned value therefore reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        private DateTime _landTime;
        private int _curFlightTime;
        private int _curVoyage;
        /// <summary>
        /// cpu, memory, video and os are free-form strings, and this class imposes no format or
        /// unit on them.
        /// </summary>
        private string _cpu;
        private string _memory;
        private string _video;
        private string _os;

        public string uavId
        {
            get { return this._uavId; }
            set { this._uavId = value; }
        }

        public string uavType
        {
            get { return this._uavType; }
            set { this._uavType = value; }
        }

        public string uavModel
        {
            get { return this._uavModel; }
            set { this._uavModel = value; }
        }

        public string prjId
        {
            get { return this._prjId; }
            set { this._prjId = value; }
        }

        public string prjName
        {
            get { return this._prjName; }
            set { this._prjName = value; }
        }

        public string taskId
        {
            get { return this._taskId; }
            set { this._taskId = value; }
        }

        public int sortie
        {
            get { return this._sortie; }
            set { this._sortie = value; }
        }

        public int flightTime
        {
            get { return this._flightTime; }
            set { this._flightTime = value; }
        }

        public int voyage
        {
            get { return this._voyage; }
            set { this._voyage = value; }
        }

        public DateTime landTime
        {
            get { return this._landTime; }
            set { this._landTime = value; }
        }

        public int curFlightTime
        {
            get { return this._curFlightTime; }
            set { this._curFlightTime = value; }
        }

        public int curVoyage
        {
            get { return this._curVoyage; }
            set { this._curVoyage = value; }
        }

        public string cpu
        {
            get { return this._cpu; }
            set { this._cpu = value; }
        }

        public string memory
        {
            get { return this._memory; }
            set { this._memory = value; }
        }

        public string video
        {
            get { return this._video; }
            set { this._video = value; }
        }

        public string os
        {
            get { return this._os; }
            set { this._os = value; }
        }
    }

}
