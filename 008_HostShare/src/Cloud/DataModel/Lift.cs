/*
 * Holds one record that pairs a lift code with an airport location and an optional expiry, as
 * plain get-and-set properties over private fields with no checks.
 */
using System;

namespace HostShare.Cloud.DataModel
{
    public class Lift
    {
        private string _airportName;
        private string _country;
        private string _city;
        /// <summary>
        /// Longitude and latitude are kept as strings, so no parsing or range check happens here.
        /// </summary>
        private string _lng;
        private string _lat;
        private string _liftCode;
        private DateTime? _expireAt;

        public string airportName
        {
            get { return this._airportName; }
            set { this._airportName = value; }
        }

        public string country
        {
            get { return this._country; }
            set { this._country = value; }
        }

        public string city
        {
            get { return this._city; }
            set { this._city = value; }
        }

        public string lng
        {
            get { return this._lng; }
            set { this._lng = value; }
        }

        public string lat
        {
            get { return this._lat; }
            set { this._lat = value; }
        }

        public string liftCode
        {
            get { return this._liftCode; }
            set { this._liftCode = value; }
        }
        /// <summary>
        /// A null expireAt means no expiry was assigned. This class never compares it with the
        /// current time.
        /// </summary>
        public DateTime? expireAt
        {
            get { return this._expireAt; }
            set { this._expireAt = value; }
        }

    }
}
