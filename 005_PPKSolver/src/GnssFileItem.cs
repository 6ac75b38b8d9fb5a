using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PPKSolver
{
    /// <summary>
    /// Only DataMember fields are serialized. The point lists and OutputLine are left out and come
    /// back null after deserialization.
    /// </summary>
    [DataContract]
    public class GnssFileItem
    {
        [DataMember]
        public string FilePath;

        [DataMember]
        public string RecType;

        [DataMember]
        public string AntType;

        [DataMember]
        public double[] PosXYZ;

        [DataMember]
        public double[] PosBLH;

        [DataMember]
        public double[] AntDeltaHEN;

        [DataMember]
        public DateTime StartEp;

        [DataMember]
        public DateTime EndEp;

        [DataMember]
        public bool IsBaseFile;

        [DataMember]
        public double SampleRate;

        public List<PPKPoint> RevisedPoints;
        public List<PPKPoint> MarkPoints;

        public List<string> OutputLine;
    }
}
