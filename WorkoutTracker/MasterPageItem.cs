/*
 * Plain data holder pairing a display title and icon with a target Type.
 */
using System;
using Microsoft.AppCenter;

namespace WorkoutTracker
{
    public class MasterPageItem
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
    }
}
