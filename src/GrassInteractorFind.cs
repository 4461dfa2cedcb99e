/*
 * Keeps a cached list of every GrassShaderInteractor in the scene, and after each frame, even in
 * the editor, publishes their world positions and count as global shader values. The list is
 * rebuilt on enable, on request from a new interactor, and whenever a cached entry has been
 * destroyed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GrassInteractorFind : MonoBehaviour
{
    GrassShaderInteractor[] interactors;

    void OnEnable()
    {
        assignInteractors();
    }

    public void assignInteractors()
    {
        interactors = (GrassShaderInteractor[])FindObjectsOfType(typeof(GrassShaderInteractor));
    }



    void interactorUpdate()
    {

        // With no interactors, nothing is written, so the globals keep their last values.
        if (interactors.Length > 0)
        {
            // Fixed at 100 slots indexed directly by interactor position; slots past the count
            // stay zero.
            Vector4[] positions = new Vector4[100];               
            for (int i = 0; i < interactors.Length; i++)
                {
                    if (interactors[i] == null)
                    {
                        assignInteractors();
                        // The rescanned array is shorter, so the loop starts again on it.
                        i = -1;
                        continue;
                    }
                positions[i] = interactors[i].transform.position;
                }

                Shader.SetGlobalVectorArray("_PositionMoving2", positions);
                // The count goes out as a float so shaders know how many array entries are real.
                Shader.SetGlobalFloat("_InteractorsLength", interactors.Length);
                   
        } 


    }

    void LateUpdate()
    {
        interactorUpdate();
    }

}
