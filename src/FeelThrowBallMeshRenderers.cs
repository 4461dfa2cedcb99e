using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class FeelThrowBallMeshRenderers
{
    public CaptureItemType ItemCaptureType;
    [FormerlySerializedAs("MesFilterObject")]
    public MeshFilter MeshFilterObject;
    public MeshRenderer MeshRendererObject;
}
