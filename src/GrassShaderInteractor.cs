/*
 * On Start, finds the scene's GrassInteractorFind and makes it rescan, so this interactor gets
 * included.
 */
using UnityEngine;

    public class GrassShaderInteractor : MonoBehaviour
    { 

        GrassInteractorFind grassIntFindScript;

        void Start()
        {
            grassIntFindScript = FindObjectOfType<GrassInteractorFind>();
            grassIntFindScript.assignInteractors();
        }


    }
