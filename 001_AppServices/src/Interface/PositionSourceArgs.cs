/*
 * Event arguments carrying the position provider type that is the source, fixed at construction.
 */
using System;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Services.Interface
{
    public class PositionSourceArgs : EventArgs
    {
        public PositionSourceArgs(PositionProviderType source)
        {
            Source = source;
        }

        public PositionProviderType Source { get; private set; }
    }
}
