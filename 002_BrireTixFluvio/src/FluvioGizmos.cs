/*
 * Draws editor gizmo icons at a given position for fluids, emitters and fluid plugins. Each method
 * passes its own fixed icon path to Gizmos.DrawIcon.
 */
using UnityEngine;

namespace BrireTix.Fluvio
{
    public static class FluvioGizmos
    {
        public static void DrawFluidGizmo(Vector3 position)
        {
            Gizmos.DrawIcon(position, @"BrireTix/Fluvio/FluidGizmo.tiff");
        }

        public static void DrawEmitterGizmo(Vector3 position)
        {
            Gizmos.DrawIcon(position, @"BrireTix/Fluvio/EmitterGizmo.tiff");
        }

        public static void DrawFluidPluginGizmo(Vector3 position)
        {
            Gizmos.DrawIcon(position, @"BrireTix/Fluvio/FlGizmo.tiff");
        }
    }
}
