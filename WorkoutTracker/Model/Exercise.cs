/*
 * Holds one exercise's descriptive fields, three weight levels and notes, marked with data
 * contracts so serializers that honor them, Json.NET among them, write only the DataMember
 * properties. Only the three weights and Notes go through SetField and raise PropertyChanged, so a
 * bound view sees edits to those values but not to titles, paths or URLs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WorkoutTracker.Model
{
    [DataContract]
    public class Exercise : INotifyPropertyChanged
    {
        private double _heavyWeight;
        private double _moderateWeight;
        private double _lightWeight;
        private string _notes;

        /// <summary>
        /// With no parameterless constructor, Json.NET builds instances through this one, matching
        /// parameters to JSON property names; DestPage is not a parameter and is set afterwards
        /// through its setter. The weight and notes assignments already go through SetField, but no
        /// handler can be attached yet, so no event reaches anyone.
        /// </summary>
        public Exercise(string uniqueId, string title, string subtitle, string imagePath, string description,
            double heavyWeight, double moderateWeight, double lightWeight, string videoPath, string streamingUrl, string notes)
        {
            this.UniqueId = uniqueId;
            this.Title = title;
            this.Subtitle = subtitle;
            this.ImagePath = imagePath;
            this.Description = description;
            this.HeavyWeight = heavyWeight;
            this.ModerateWeight = moderateWeight;
            this.LightWeight = lightWeight;
            this.VideoPath = videoPath;
            this.StreamingUrl = streamingUrl;
            this.Notes = notes;
        }

        [DataMember]
        public string UniqueId { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Subtitle { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ImagePath { get; set; }

        [DataMember]
        public string DestPage { get; set; }

        [DataMember]
        public double HeavyWeight
        {
            get
            {
                return _heavyWeight;
            }
            set
            {
                SetField(ref _heavyWeight, value);
            }
        }

        [DataMember]
        public double ModerateWeight
        {
            get
            {
                return _moderateWeight;
            }
            set
            {
                SetField(ref _moderateWeight, value);
            }
        }

        [DataMember]
        public double LightWeight
        {
            get
            {
                return _lightWeight;
            }
            set
            {
                SetField(ref _lightWeight, value);
            }
        }

        [DataMember]
        public string VideoPath { get; set; }

        [DataMember]
        public string StreamingUrl { get; set; }
        
        public override string ToString()
        {
            return this.Title;
        }

        [DataMember]
        public string Notes { get { return _notes; } set { SetField(ref _notes, value); } }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot turn the call into a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and changes nothing when the new value equals the old under the type's
        /// default comparer, e.g. setting LightWeight from 10 to 10; otherwise stores it and raises
        /// PropertyChanged with the caller's property name, filled in by CallerMemberName.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
