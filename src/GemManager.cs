/*
 * Moves a pooled gem pickup: it falls until its local y reaches -200, then stops physics and
 * glides to the "Gem" object's position, where it credits one gem, returns to the gem pool and
 * plays a sound.
 */
using UnityEngine;

public class GemManager : MonoBehaviour
{
    bool bToGem = false;
    Vector3 targetPos;

    // Use this for initialization
    void Start()
    {
        targetPos = GameObject.Find("Gem").transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (bToGem == true)
        {
            // Each frame closes a share of the gap (8 * deltaTime, about 13% at 60 fps), so it
            // never lands exactly; the 5-unit check ends the move.
            transform.localPosition = Vector3.Lerp(
                transform.localPosition, targetPos, 8 * Time.deltaTime);
            if (Vector3.Distance(transform.localPosition, targetPos) < 5f)
            {
                CharacterManager.Instance.AddGem(1);
                StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.gemPool, gameObject, 0f));

                bToGem = false;
                SoundManager.Instance.Play_Effect_Sound("sfx_se_get_crystal_01", false);
            }
        }
        else
        {
            if (transform.localPosition.y <= -200f)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.useGravity = false;
                bToGem = true;
            }
        }
    }

    public void DeactiveGem()
    {
        StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.gemPool, gameObject, 0f));
    }
}
