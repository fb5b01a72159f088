namespace BrireTix.Fluvio
{
    /// <summary>
    /// Specifies the generation of a mobile device.
    /// </summary>
    public enum PhoneGeneration
    {
        /// <summary>
        /// Returned when the device cannot be matched to a listed model.
        /// </summary>
        Unknown = 0,
        
        /// <summary>
        /// Values are ordered roughly by release. Numeric comparisons between them depend on that
        /// order, so keep existing numbers fixed when adding models.
        /// </summary>
        iPhone = 1,
        iPhone3G = 2,
        iPhone3GS = 3,
        
        iPodTouch1Gen = 4,
        iPodTouch2Gen = 5,
        iPodTouch3Gen = 6,
        
        iPad1Gen = 7,
        
        iPhone4 = 8,
        iPodTouch4Gen = 9,
        iPad2Gen = 10,
        iPhone4S = 11
    };
}
