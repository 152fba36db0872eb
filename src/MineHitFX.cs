/*
 * Plays a mine's hit effect: a tk2d hit animation that hides itself on completion and, half the
 * time, a burst of mineral particles that arc out to their resting places and then fade. Init runs
 * its setup only once. It records each particle's scene position and rotation as the burst's end
 * state and derives an upward arc offset from each, and every call hides all the objects.
 * MineralIndex swaps the particle sprites to the set that matches the mine tier.
 */
using UnityEngine;
using System.Collections;

public class MineHitFX : MonoBehaviour
{
    public tk2dSpriteAnimator aniHit;
    public tk2dSprite[] spriteParticle;
    public int MineralIndex
    {
        set
        {
            for (int i = 0; i < spriteParticle.Length; i++)
            {
                // For example, index 3 sets the second particle to Mineral_3_2.
                spriteParticle[i].SetSprite(string.Format("Mineral_{0}_{1}",value, (i + 1)));
            }            
        }
    }

    bool isInitialized = false;
    Transform[] objParticle;
    Vector3[] endPos;
    Vector3[] upVec;
    Vector3[] endRotation;

    public void Init()
    {
        
        if (!isInitialized)
        {
            // Hooks the animator so the hit sprite hides itself when its clip finishes.
            aniHit.AnimationCompleted = AnimationCompleted;
            objParticle = new Transform[spriteParticle.Length];
            endPos = new Vector3[spriteParticle.Length];
			endRotation = new Vector3[spriteParticle.Length];
			upVec = new Vector3[spriteParticle.Length];
			for (int i = 0; i < spriteParticle.Length; i++)
            {
                objParticle[i] = spriteParticle[i].transform;
                endPos[i] = objParticle[i].localPosition;				
                // The offset is perpendicular to the particle's direction, 70 units long, and
                // always points upward. For example, an end position of (10,0,0) crossed with
                // forward gives (0,-10,0), which becomes (0,70,0).
                upVec[i] = Vector3.Cross(endPos[i], Vector3.forward).normalized * 70;
                if (upVec[i].y < 0)
                    upVec[i].y *= -1;
                endRotation[i] = objParticle[i].eulerAngles;
            }
            // Needs at least four particles. Lowering these two angles by 360 makes particles 2
            // and 3 turn through a full extra turn in the opposite direction while they lerp.
            endRotation[2].z -= 360;
            endRotation[3].z -= 360;
            isInitialized = true;
        }
        SetActiveAllObj(false);        
    }

    public void Play()
    {
        if (!isInitialized)
            Init();

        // Restarts cleanly if a previous burst is still flying or fading.
        StopAllCoroutines();
		SetActiveParticleObj(false);
        aniHit.gameObject.SetActive(true);
        aniHit.Play();

        // Particles fly on only about half of the hits.
        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            StartCoroutine(ParticleAction());
        }             
    }

    IEnumerator ParticleAction()
    {        
        SetActiveParticleObj(true);
        SetParticleColor(Color.white);
        float time = 0;
        float endTime = 0.5f;
        float multiplier = 1f / endTime;
        while(time < endTime)
        {
            float ratio = time * multiplier;
            // The sine adds the full arc offset at mid-flight and none at the start and end.
            float heightRatio = Mathf.Sin(Mathf.PI * ratio);
            for (int i = 0; i < objParticle.Length; i++)
            {
                objParticle[i].localPosition = Vector3.Lerp(Vector3.zero, endPos[i], ratio) + (upVec[i] * heightRatio);
                objParticle[i].localEulerAngles = Vector3.Lerp(Vector3.zero, endRotation[i], ratio);
            }
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // Snaps to the exact end state, since the last frame stops short of ratio 1.
        for (int i = 0; i < objParticle.Length; i++)
        {
            objParticle[i].localPosition = endPos[i];
            objParticle[i].localEulerAngles = endRotation[i];
        }

        endTime = 0.5f;
        multiplier = 1f / endTime;
        time = 0;
        Color endColor = new Color(1, 1, 1, 0);

        while (time < endTime)
        {
            // Fades alpha from 1 to 0 over 0.5 seconds, and the particles are then hidden.
            SetParticleColor(Color.Lerp(Color.white, endColor, time * multiplier));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        SetActiveParticleObj(false);
    }

    void SetActiveParticleObj(bool isActive)
    {
        for (int i = 0; i < objParticle.Length; i++)
        {
            objParticle[i].gameObject.SetActive(isActive);
        }
    }

    void SetActiveAllObj(bool isActive)
    {
		for (int i = 0; i < objParticle.Length; i++)
		{
			objParticle[i].gameObject.SetActive(isActive);
		}
		aniHit.gameObject.SetActive(isActive);
	}

    void SetParticleColor(Color color)
    {
        for (int i = 0; i < spriteParticle.Length; i++)
        {
            spriteParticle[i].color = color;
        }
    }

    void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip)
    {
        aniHit.gameObject.SetActive(false);
    }
}
