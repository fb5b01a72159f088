using UnityEngine;

namespace BrireTix.Fluvio.Solvers
{
    /// <summary>
    /// Smoothing kernels of the solvers, in 2D and 3D forms, each normalised for a support of radius h
    /// (the smoothing distance). The scalar kernels weight the value they are given; the vector kernels
    /// give one neighbour's pressure and viscosity share.
    /// </summary>
    public static class FluidKernels
    {
        /// <summary>Poly6 kernel, 4 / (pi h^8) (h^2 - r^2)^3, times value.</summary>
        public static float Poly62D(FluidParticlePhysicsInfo info, float value)
        {
            float h2 = info.smoothingDistance * info.smoothingDistance;
            float d = h2 - info.v * info.v;
            return value * 4.0f / (Mathf.PI * h2 * h2 * h2 * h2) * d * d * d;
        }

        /// <summary>Poly6 kernel, 315 / (64 pi h^9) (h^2 - r^2)^3, times value.</summary>
        public static float Poly6(FluidParticlePhysicsInfo info, float value)
        {
            float d = info.smoothingDistance * info.smoothingDistance - info.v * info.v;
            return value * 315.0f / (64.0f * Mathf.PI * info.smoothingDistanceCubed * info.smoothingDistanceCubed * info.smoothingDistanceCubed) * d * d * d;
        }

        /// <summary>Cubic B-spline kernel, 40 / (7 pi h^2) s(r / h), times value.</summary>
        public static float BSpline2D(FluidParticlePhysicsInfo info, float value)
        {
            return value * 40.0f / (7.0f * Mathf.PI * info.smoothingDistance * info.smoothingDistance) * Spline(info.v / info.smoothingDistance);
        }

        /// <summary>Cubic B-spline kernel, 8 / (pi h^3) s(r / h), times value.</summary>
        public static float BSpline(FluidParticlePhysicsInfo info, float value)
        {
            return value * 8.0f / (Mathf.PI * info.smoothingDistanceCubed) * Spline(info.v / info.smoothingDistance);
        }

        static float Spline(float q)
        {
            if (q <= 0.5f)
                return 6.0f * (q * q * q - q * q) + 1.0f;
            if (q < 1.0f)
                return 2.0f * (1.0f - q) * (1.0f - q) * (1.0f - q);
            return 0.0f;
        }

        /// <summary>
        /// The neighbour's pressure share, m p / rho times the spiky gradient 30 / (pi h^5) (h - r)^2,
        /// along towards.
        /// </summary>
        public static Vector3 Spiky2D(FluidParticlePhysicsInfo info)
        {
            float d = info.smoothingDistance - info.v;
            return info.towards * (info.mass * info.pressure / info.density * 30.0f / (Mathf.PI * info.smoothingDistanceCubed * info.smoothingDistance * info.smoothingDistance) * d * d);
        }

        /// <summary>As Spiky2D with the 3D gradient 45 / (pi h^6) (h - r)^2.</summary>
        public static Vector3 Spiky(FluidParticlePhysicsInfo info)
        {
            float d = info.smoothingDistance - info.v;
            return info.towards * (info.mass * info.pressure / info.density * 45.0f / (Mathf.PI * info.smoothingDistanceCubed * info.smoothingDistanceCubed) * d * d);
        }

        /// <summary>The neighbour's viscosity share: relative velocity times m / rho times the given Laplacian.</summary>
        public static Vector3 Viscosity2D(FluidParticlePhysicsInfo info, float laplacian)
        {
            return info.velocity * (info.mass / info.density * laplacian);
        }

        /// <summary>As Viscosity2D with the 3D Laplacian 45 / (pi h^6) (h - r).</summary>
        public static Vector3 Viscosity(FluidParticlePhysicsInfo info)
        {
            return Viscosity2D(info, 45.0f / (Mathf.PI * info.smoothingDistanceCubed * info.smoothingDistanceCubed) * (info.smoothingDistance - info.v));
        }
    }
}
