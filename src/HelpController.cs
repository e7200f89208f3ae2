using UnityEngine;

/// <summary>
/// A help drop carried by an aircraft. Go releases it to fall, only once; on landing (terrain
/// layer 8 within LandingDistance under it) it gives Health to each target that needs it, scores
/// on the GameManager and fades out.
/// </summary>
public class HelpController : MonoBehaviour
{
    public float Health = 0.2f;

    public float Score = 1;

    public float LandingDistance = 0.5f;

    public float FadeInterval = 2;

    private bool IsGo;

    private bool IsReleased;

    public void Go()
    {
        if (IsReleased)
        {
            return;
        }
        IsReleased = true;
        transform.parent = null;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        IsGo = true;
    }

    void FixedUpdate()
    {
        RaycastHit hit;
        if (IsGo && Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, LandingDistance, 1 << 8))
        {
            IsGo = false;
            rigidbody.isKinematic = true;
            foreach (string tag in new string[] { Tags.TargetTag, Tags.TargetGunTag })
            {
                foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag))
                {
                    TargetController targetController = target.GetComponent<TargetController>();
                    if (targetController.IsNeedHealth())
                    {
                        targetController.addHelpHealth(Health);
                    }
                }
            }
            GameManager gameManager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
            gameManager.gotScore(Score);
            gameManager.RemoveObjectWithFade(gameObject, FadeInterval);
        }
    }
}
