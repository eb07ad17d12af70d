/*
 * Data for one tire mark point: position, normal, tangent, intensity, left and right edge
 * positions, and a stored index.
 */
using UnityEngine;
namespace EVP
{
    public class MarkPoint
    {
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public Vector4 tangent = Vector4.zero;
        public float intensity;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
        public int lastIndex;
    }
}
