using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// Start and Update are both empty, so this component does nothing each frame.
/// </summary>
public class RetryConnection : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
