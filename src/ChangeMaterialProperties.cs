/*
 * Swaps a renderer's materials for the lowDevicesMaterials array once, in Awake. The isSkinnedMesh
 * flag chooses between the SkinnedMeshRenderer and the plain renderer.
 */
using UnityEngine;

public class ChangeMaterialProperties : MonoBehaviour 
{   
    public Material[] lowDevicesMaterials;
    private Renderer myRenderer;
	private SkinnedMeshRenderer mySkinnedMeshRenderer;
	public bool isSkinnedMesh;
    void Awake()
    {          
		if( isSkinnedMesh )
		{
			mySkinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();						
			// The swap happens only when the array length matches the current material count. A
			// missing renderer, a null array or a size mismatch leaves the materials as they were.
			if(mySkinnedMeshRenderer != null && lowDevicesMaterials != null && lowDevicesMaterials.Length == mySkinnedMeshRenderer.materials.Length )
	        {
	            mySkinnedMeshRenderer.materials = lowDevicesMaterials;
	        }
		}
		else
		{
			myRenderer = renderer;
	        if(myRenderer != null && lowDevicesMaterials != null && lowDevicesMaterials.Length == myRenderer.materials.Length )
	        {
	            myRenderer.materials = lowDevicesMaterials;
	        }
		}					
    }
}
