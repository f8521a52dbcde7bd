using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// Both Unity callbacks are empty, so this component does nothing each frame.
/// </summary>
public class MeshDeformator : MonoBehaviour
{ 
    void Start()
    {   
        
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
