/*
 * Serializable settings for one ground surface: a physic material with its grip, drag, tire mark
 * and particle effects, and a hard or soft type.
 */
using System;
using UnityEngine;
namespace EVP
{
    [Serializable]
    public class GroundMaterial
    {
        public enum SurfaceType
        {
            Hard,
            Soft
        }
        public PhysicMaterial physicMaterial;
        public float grip = 1.0f;
        public float drag = 0.1f;
        public TireMarksRenderer marksRenderer;
        public TireParticleEmitter particleEmitter;
        public SurfaceType surfaceType;
    }
}
