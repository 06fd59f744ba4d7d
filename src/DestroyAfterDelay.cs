using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{
    public float m_delay;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(DestroyObject());
    }

    IEnumerator DestroyObject()
    {
        // Counts scaled seconds from Start, so a time scale of zero postpones destruction.
        yield return new WaitForSeconds(m_delay);
        Destroy(transform.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
