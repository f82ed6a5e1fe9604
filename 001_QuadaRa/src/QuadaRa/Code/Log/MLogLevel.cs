using System;

namespace QuadaRa
{
    // each level is one bit: the viewer filters with a sum of levels (MLogLevelExtention).
    [Flags]
    public enum MLogLevel
    {
        LOG = 1,
        WARN = 2,
        ERROR = 4
    }
}
