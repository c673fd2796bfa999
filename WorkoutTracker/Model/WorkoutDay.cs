/*
 * Describes one workout day as kept in the workout days file: its id, title, kind, locked and
 * completed state, completion date and the sets to do.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WorkoutTracker.Model
{
    /// <summary>
    /// Json.NET honours DataContract, so only DataMember properties are serialized, through the
    /// constructor, as for Exercise.
    /// </summary>
    [DataContract]
    public class WorkoutDay
    {
        public WorkoutDay(string uniqueId, string title, WorkoutType workoutType, bool isLocked, bool isCompleted,
            DateTime completedDate, List<Set> sets)
        {
            this.UniqueId = uniqueId;
            this.Title = title;
            this.WorkoutType = workoutType;
            this.IsLocked = isLocked;
            this.IsCompleted = isCompleted;
            this.CompletedDate = completedDate;
            this.Sets = sets;
        }

        [DataMember]
        public string UniqueId { get; set; }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// When read back from JSON this is a new WorkoutType object, not one of the static
        /// instances, so compare it by Name rather than by reference.
        /// </summary>
        [DataMember]
        public WorkoutType WorkoutType { get; set; }

        [DataMember]
        public bool IsLocked { get; set; }

        [DataMember]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// A day that is not completed still holds a value here, because DateTime cannot be null.
        /// </summary>
        [DataMember]
        public DateTime CompletedDate { get; set; }

        [DataMember]
        public List<Set> Sets { get; set; }

        /// <summary>
        /// A list that binds a day without a template shows this title.
        /// </summary>
        public override string ToString()
        {
            return this.Title;
        }
    }
}
