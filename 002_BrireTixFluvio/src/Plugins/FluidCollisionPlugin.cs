/*
 * Base for plugins that react to fluid particles touching this object, turning Unity's collision
 * callbacks into FluidCollision messages. Each of the three callbacks returns early when the
 * plugin has no fluid or the fluid's collision messages are off. Otherwise it forwards only hits
 * from a FluidParticle of this plugin's fluid. The matching OnFluidCollisionEnter, Stay or Exit
 * goes to components on the same GameObject, and a missing receiver is not an error.
 */
using UnityEngine;

namespace BrireTix.Fluvio.Plugins
{
    public abstract class FluidCollisionPlugin : FluidPlugin
    {
        void OnCollisionEnter(Collision hit)
        {
            if (fluid == null)
                return;

            if (!fluid.sendCollisionMessages)
                return;

            var particle = hit.gameObject.GetComponent<FluidParticle>();
            // Unity's bool check rejects hits whose object has no FluidParticle.
            if (particle && particle.fluid == fluid)
                SendMessage("OnFluidCollisionEnter", new FluidCollision(hit.gameObject.GetComponent<FluidParticle>(), hit),
                            SendMessageOptions.DontRequireReceiver);
        }

        void OnCollisionStay(Collision hit)
        {
            if (fluid == null)
                return;


            if (!fluid.sendCollisionMessages)
                return;

            var particle = hit.gameObject.GetComponent<FluidParticle>();
            if (particle && particle.fluid == fluid)
                SendMessage("OnFluidCollisionStay", new FluidCollision(hit.gameObject.GetComponent<FluidParticle>(), hit),
                            SendMessageOptions.DontRequireReceiver);
        }

        void OnCollisionExit(Collision hit)
        {
            if (fluid == null)
                return;

            if (!fluid.sendCollisionMessages)
                return;

            var particle = hit.gameObject.GetComponent<FluidParticle>();
            if (particle && particle.fluid == fluid)
                SendMessage("OnFluidCollisionExit", new FluidCollision(hit.gameObject.GetComponent<FluidParticle>(), hit),
                            SendMessageOptions.DontRequireReceiver);
        }
    }
}
