/*
 * Returns a fixed identifier and fixed identity strings that describe the mock total station
 * driver.
 */
using System;
using Brimeto.Ssi;

namespace App.SensorCalibration
{
    class MockDriverInformation : IDriverInformation
    {
        /// <summary>
        /// Each read builds a new Guid from the same string, so every read compares equal.
        /// </summary>
        public Guid UniqueId { get { return new Guid("417B2C75-BAB1-42b8-B20C-876DBE1903EC"); } }
        public string DisplayName { get { return "Brimeto Mock Total Station"; } }
        public string Version { get { return "2020.1.116.21137"; } }
        public string Copyright { get { return "Copyright (c) 2020, Brimeto Inc."; } }
        public string LicenseName { get { return "BrimetoMockTS"; } }
    }
}
