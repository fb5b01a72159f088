using UnityEngine;
using BrireTix.Fluvio.ObjectModel;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// Base of the fluid plugins. At Start the plugin registers with its fluid (the one set through
    /// fluid, else the fluid on this object or a parent) and runs Initialize; it deregisters when
    /// destroyed. Stopping a plugin disables it but keeps it registered.
    /// </summary>
    public abstract class FluidPlugin : FluvioBase, IFluidPlugin
    {
        [SerializeField] IFluid mFluid;

        protected abstract void Initialize();

        void Start()
        {
            if (mFluid == null)
                mFluid = GetComponentInParent<Fluid>();
            if (mFluid == null)
                return;
            mFluid.Register<IFluidPlugin>(this);
            Initialize();
        }

        void OnDestroy()
        {
            if (mFluid != null)
                mFluid.Deregister<IFluidPlugin>(this);
        }

        public IFluid fluid
        {
            get { return mFluid; }
            set { mFluid = value; }
        }

        public bool active
        {
            get { return enabled; }
            set { enabled = value; }
        }
    }
}
