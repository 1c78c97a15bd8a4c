/*
 * Rotates two snag objects about their local z axis in two independent endless loops. Snag 1 turns
 * to m_agnle12, waits m_rotateInterval, turns back to m_angle11 and waits again, while snag 2 does
 * the same with m_agnle22 and m_angle21. Both loops start in the same Start and share one duration
 * and one pause, so they stay in step.
 */
using UnityEngine;
using DG.Tweening;
public class SnagMoveDouble : MonoBehaviour
{
    public GameObject m_snag1;
    public GameObject m_snag2;
    public float m_angle11 = 138;
    public float m_agnle12 = -36;
    public float m_angle21 = 138;
    public float m_agnle22 = -36;
    public float m_rotateTime = 2;
    public float m_rotateInterval = 1;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Sequence()
            .Append(m_snag1.transform.DOLocalRotate(new Vector3(0, 0, m_agnle12), m_rotateTime))
            .AppendInterval(m_rotateInterval)
            .Append(m_snag1.transform.DOLocalRotate(new Vector3(0, 0, m_angle11), m_rotateTime))
            .AppendInterval(m_rotateInterval)
            .SetLoops(-1);

        DOTween.Sequence()
            .Append(m_snag2.transform.DOLocalRotate(new Vector3(0, 0, m_agnle22), m_rotateTime))
            .AppendInterval(m_rotateInterval)
            .Append(m_snag2.transform.DOLocalRotate(new Vector3(0, 0, m_angle21), m_rotateTime))
            .AppendInterval(m_rotateInterval)
            .SetLoops(-1);
    }
}
