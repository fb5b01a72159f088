/*
 * A serializable record of fluid settings tied to a platform, with optional iPhone generation and
 * DPI checks. It holds collision and tree-update options, smoothing-distance limits, desired
 * interactions, and effect and emitter profiles. No logic here reads these fields.
 */
using System;
using UnityEngine;

namespace BrireTix.Fluvio
{
    [Serializable]
    public class FluidProfile
    {
        public string name;

        public RuntimePlatform platform;

        public bool checkIphoneGeneration;
        public PhoneGeneration iPhoneGeneration;

        public bool checkDpi;
        public ResolutionComparison resolutionComparison;
        public float dpi;

        public FluidCollisionType collisionType;
        public bool collisionMessages;
        public int treeUpdateFrequency;

        public float initialSmoothingDistance;
        public float minSmoothingDistance;
        public float maxSmoothingDistance;
        public int desiredInteractions;
        public bool useEffectProfile;
        public EffectProfile effectProfile;
        public EmitterProfile[] emitterProfiles;
    }
}
