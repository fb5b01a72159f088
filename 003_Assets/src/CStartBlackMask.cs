/*
 * Drives the shader value "_Progress" on blackTex: it falls at closeSpeed per second while state
 * is false and rises at openSpeed while true. H restarts from 1 falling, and J restarts from 0
 * rising.
 */
using UnityEngine;

public class CStartBlackMask : MarsBehaviour
{
    public UITexture blackTex;

    public float closeSpeed = 2.0f;

    public float openSpeed = 2.0f;

    float stage;

    bool state;

    void Start()
    {
        stage = 1;
        state = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            stage = 1;
            state = false;
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            stage = 0;
            state = true;
        }

        if (stage<0.0f&&stage>1.0f)
        {
            return;
        }

        if (state)
        {
            Big();
        }
        else
        {
            Small();
        }
        
    }

    void Small()
    {
        if (stage > 0)
        {
            stage -= Time.deltaTime * closeSpeed;
            blackTex.material.SetFloat("_Progress", stage);
            blackTex.enabled = false;
            blackTex.enabled = true;
        }
    }

    void Big()
    {
        // One step can pass the bound before the check stops further changes: with stage 0.98,
        // deltaTime 0.02 and openSpeed 2, stage becomes 1.02 and then holds. Small likewise ends
        // slightly below 0.
        if (stage <= 1)
        {
            stage += Time.deltaTime * openSpeed;
            blackTex.material.SetFloat("_Progress", stage);
            blackTex.enabled = false;
            blackTex.enabled = true;
        }
    }
}
