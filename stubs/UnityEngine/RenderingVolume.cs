// Stand-in for the render pipeline's post-processing volumes: a Volume holds a profile whose
// effect components keep the values the scripts set (intensity, colour, temperature); nothing is
// drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        public T value { get; set; }
        public VolumeParameter(T value) { this.value = value; }
    }

    public class ClampedFloatParameter : VolumeParameter<float>
    {
        /// <summary>
        /// Takes no bounds and never clamps in this stub, unlike the pipeline's
        /// ClampedFloatParameter, which holds its value between a min and a max.
        /// </summary>
        public ClampedFloatParameter(float value) : base(value) { }
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        public ColorParameter(Color value) : base(value) { }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active { get; set; } = true;
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components { get; } = new List<VolumeComponent>();

        /// <summary>
        /// A second Add of a type already in the profile adds another component here, where the
        /// pipeline's Add throws.
        /// </summary>
        public T Add<T>() where T : VolumeComponent
        {
            var c = CreateInstance<T>();
            c.name = typeof(T).Name;
            components.Add(c);
            return c;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity { get; } = new ClampedFloatParameter(0f);
        public ColorParameter color { get; } = new ColorParameter(Color.black);
    }

    public class WhiteBalance : VolumeComponent
    {
        public ClampedFloatParameter temperature { get; } = new ClampedFloatParameter(0f);
    }

    public class Bloom : VolumeComponent
    {
        public ClampedFloatParameter intensity { get; } = new ClampedFloatParameter(0f);
        public ClampedFloatParameter scatter { get; } = new ClampedFloatParameter(0.7f);
    }
}
