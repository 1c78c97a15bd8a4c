/*
 * Swings a snag endlessly about its local z axis: it rotates to m_agnle2 over m_rotateTime
 * seconds, pauses m_rotateInterval, rotates back to m_angle1, pauses and repeats.
 */
using UnityEngine;
using DG.Tweening;
public class SnapMove : MonoBehaviour
{
    public GameObject m_snag;
    public float m_angle1 = 138;
    public float m_agnle2 = -36;
    public float m_rotateTime = 2;
    public float m_rotateInterval = 1;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Sequence()
            .Append(m_snag.transform.DOLocalRotate(new Vector3(0, 0, m_agnle2), m_rotateTime))
            .AppendInterval(m_rotateInterval)
            .Append(m_snag.transform.DOLocalRotate(new Vector3(0, 0, m_angle1), m_rotateTime))
            .AppendInterval(m_rotateInterval)
            .SetLoops(-1);
    }
}
