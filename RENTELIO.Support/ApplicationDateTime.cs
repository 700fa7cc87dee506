/*
 * Exposes the current local time through a single static property wrapping DateTime.Now.
 */
using System;

namespace RENTELIO.Support
{
    public static class ApplicationDateTime
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
