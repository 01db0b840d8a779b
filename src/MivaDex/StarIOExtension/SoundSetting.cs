/*
 * Holds the options for one melody speaker sound. Each setter records its property name, so a
 * builder can tell which options the caller actually set. Names are kept once each, in the order
 * they were first set. Defaults from field initializers, such as Count starting at 1, are never
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaDex.StarIOExtension
{
    public class SoundSetting
    {
        /// <summary>
        /// These are sentinel volumes: ResolveVolume in the speaker builders swaps them for the
        /// model's off, minimum and maximum values, and any other Volume is passed through as a
        /// plain number.
        /// </summary>
        public static readonly int VolumeOff = -2;
        public static readonly int VolumeMin = -3;
        public static readonly int VolumeMax = -4;

        private List<string> mChangedParameters = new List<string>();
        private MelodySpeakerSoundStorageArea mSoundStorageArea;
        private int mSoundNumber;
        private int mVolume;
        private int mCount = 1;
        private int mDelay;
        private int mInterval;

        public SoundSetting()
        {
        }

        private List<string> ChangedParameters
        {
            get { return mChangedParameters; }
            set { mChangedParameters = value; }
        }

        public MelodySpeakerSoundStorageArea SoundStorageArea
        {
            get { return mSoundStorageArea; }
            set
            {
                mSoundStorageArea = value;
                this.AddChangedParameter("SoundStorageArea");
            }
        }

        public int SoundNumber
        {
            get { return mSoundNumber; }
            set
            {
                mSoundNumber = value;
                this.AddChangedParameter("SoundNumber");
            }
        }

        public int Volume
        {
            get { return mVolume; }
            set
            {
                mVolume = value;
                this.AddChangedParameter("Volume");
            }
        }

        public int Count
        {
            get { return mCount; }
            set
            {
                mCount = value;
                this.AddChangedParameter("Count");
            }
        }

        public int Delay
        {
            get { return mDelay; }
            set
            {
                mDelay = value;
                this.AddChangedParameter("Delay");
            }
        }

        public int Interval
        {
            get { return mInterval; }
            set
            {
                mInterval = value;
                this.AddChangedParameter("Interval");
            }
        }

        /// <summary>
        /// Setting a property to the value it already holds still marks it as changed, and nothing
        /// ever removes a recorded name.
        /// </summary>
        private void AddChangedParameter(string name)
        {
            if (!this.ChangedParameters.Contains(name))
            {
                this.ChangedParameters.Add(name);
            }
        }

        internal bool IsChanged(string name)
        {
            return this.ChangedParameters.Contains(name);
        }

        internal string[] GetChangedParameters()
        {
            return this.ChangedParameters.ToArray();
        }

        internal string[] GetChangedParametersExcept(string name)
        {
            return this.GetChangedParametersExcept(new string[] { name });
        }

        /// <summary>
        /// Returns the changed names in recorded order, minus any that appear in names. Names that
        /// were never changed are ignored, and an empty names array returns every changed name.
        /// </summary>
        internal string[] GetChangedParametersExcept(string[] names)
        {
            List<string> excluded = new List<string>(names);
            List<string> result = new List<string>();
            foreach (string parameter in this.ChangedParameters)
            {
                if (!excluded.Contains(parameter))
                {
                    result.Add(parameter);
                }
            }
            return result.ToArray();
        }
    }
}
