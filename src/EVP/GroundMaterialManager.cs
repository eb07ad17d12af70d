/*
 * Finds the ground settings for a physic material with a linear scan of the configured array,
 * returning null when no entry matches.
 */
using UnityEngine;
namespace EVP
{
    public class GroundMaterialManager : MonoBehaviour
    {
        public GroundMaterial[] groundMaterials = new GroundMaterial[0];

        public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
        {
            for (int i = 0, c = groundMaterials.Length; i < c; i++)
            {
                // The first match wins, so a later entry with the same physic material is never
                // returned.
                if (groundMaterials[i].physicMaterial == physicMaterial) return groundMaterials[i];
            }
            return null;
        }
    }
}
