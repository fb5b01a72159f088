using UnityEngine;
using System;
using System.Text;
using BrireTix.Common.Extensions;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// Version class for Fluvio.
    /// </summary>
    public class VersionInfo : FluvioBase
    {
        // Version info
        private const int    mMajor  = 2;
        private const int    mMinor  = 0;
        private const int    mIncremental = 4;
        private const int    mBeta   = -1;
        private const bool   mIsBeta = false;
        
        private static readonly bool mIsTrial = true;
        private static readonly bool mIsPro  = false;

        /// <summary>
        /// Specifies the incremental version of Fluvio.
        /// </summary>
        public static int incremental
        { 
            get { return mIncremental; } 
        }
        
        /// <summary>
        /// Specifies the major version of Fluvio.
        /// </summary>
        public static int major
        {
            get { return mMajor; }
        }
        
        /// <summary>
        /// Specifies the minor version of Fluvio.
        /// </summary>
        public static int minor
        {
            get { return mMinor; }
        }
        
        /// <summary>
        /// Specifies the beta version of Fluvio.
        /// </summary>
        public static int beta
        {
            get 
            {
                return mBeta;
            }
        }
        
        /// <summary>
        /// Specifies whether this is a beta version of Fluvio.
        /// </summary>
        public static bool isBeta
        {
            get
            {
                return mIsBeta;
            }
        }
        
        /// <summary>
        /// Specifies whether this is a trial version of Fluvio.
        /// </summary>
        public static bool isTrial
        {
            get
            {
                // A pro build is never reported as a trial, even if the trial flag is set.
                return mIsTrial && !mIsPro;
            }
        }

        public static string version
        {
            get
            {
                // With the constants above this yields "2.0.4". The beta number is not part of the
                // string.
                return major + "." + minor + "." + incremental;
            }
        }

        public static bool isPro
        {
            get
            {
                return mIsPro;
            }
        }

        /// <summary>
        /// Returns the generic support url for Fluvio.
        /// </summary>
        /// <returns>Generic Fluvio support url</returns>
        public static string SupportUrl()
        {
            // Only the beta flag chooses the documentation root. The trial and pro flags have no
            // effect here.
            return isBeta ? "http://support.vendor.example/docs/fluvio-beta/reference/" :
                "http://support.vendor.example/docs/fluvio/reference/";
        }

        /// <summary>
        /// Returns the specific documentation url for a Fluvio component.
        /// </summary>
        /// <param name="type">Type to return URL for</param>
        /// <returns>Documentation URL</returns>
        public static string ComponentUrl(Type type)
        {
            // A null type throws here. A type whose full name lacks the marker has its base type
            // read next, so a type with no base type also throws.
            string typeString = type.ToString();

            // If this is a custom script, return null
            if (!typeString.Contains("Lanrotec"))
                typeString = type.BaseType.ToString();
            // Only one level of inheritance is checked. A script two levels below a marked type
            // returns null.
            if (!typeString.Contains("Lanrotec"))
                return null;

            // Otherwise, split the base type by "."
            var splitBaseType = typeString.Split('.');

            // Get only class names
            var lastType = splitBaseType[splitBaseType.Length - 1];

            // Make everything lowercase
            var sb = new StringBuilder();
            // Only the last dot-separated segment is used, so a full name ending ".FluidSolver2D"
            // gives "fluidsolver2d.html".
            sb.Append(lastType.ToLowerInvariant());
            sb.Append(".html");

            return SupportUrl() + sb.ToString();
        }

        /// <summary>
        /// Returns the specific documentation (scripting reference) url for a Fluvio type.
        /// </summary>
        /// <param name="type">Type to return URL for</param>
        /// <returns>Documentation URL</returns>
        public static string SupportUrl(Type type)
        {
            string typeString = type.ToString();

            // If this is a custom script, return null
            if (!typeString.Contains("Lanrotec"))
                typeString = type.BaseType.ToString();
            if (!typeString.Contains("Lanrotec"))
                return null;

            // Otherwise, convert "." to "_1_1_" (weird Doxygen hack for namespaces)
            typeString = typeString.Replace(".", "_1_1_");
            // Then split this into words
            var humanizedString = typeString.Humanize();
            // Rejoin the words with "_"
            var sb = new StringBuilder();
            sb.Append("class_");
            // Namespace dots are replaced before humanizing, so the "_1_1_" separators stay in the
            // page name. Spaces inserted between words become underscores.
            sb.Append(humanizedString.Replace(' ', '_').ToLowerInvariant());
            sb.Append(".html");

            return SupportUrl() + sb.ToString();
        }

        /// <summary>
        /// Returns a content link for the vesion of Fluvio specified at compile time
        /// </summary>
        /// <returns>Content link</returns>
        public static string ContentLink()
        {
            // The trial check comes first, so a build flagged as both trial and pro returns null
            // here. isTrial would report false for that build.
            if (mIsTrial)
                return null;
            else if (mIsPro)
                return "http://u3d.as/content/1019";
            else
                return "http://u3d.as/content/2866";
        }

        /// <summary>
        /// Label size in pixels. It is shared by both overlay labels and also sets their offset
        /// from the bottom-right corner.
        /// </summary>
        private float w = 250;
        private float h = 25;

        /// <summary>
        /// Renders a trial version overlay
        /// </summary>
        /// <remarks>
        /// Draws the "trial version" notice in the top-left and bottom-right corners
        /// of the current viewport.
        /// </remarks>
        private void OnGUI()
        {
            GUI.Label(new Rect(0, 0, w, h), "Fluvio trial version. Not for commercial use.");
            // The label is placed one label width and height in from the screen edges, so it sits
            // flush in the bottom-right corner at any resolution.
            GUI.Label(new Rect(Screen.width-w, Screen.height-h, w, h), "Fluvio trial version. Not for commercial use.");
        }
    }
}
