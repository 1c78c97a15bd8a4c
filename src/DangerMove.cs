/*
 * Loops a snag object endlessly between two local positions: it moves to m_pos2, waits
 * m_moveInterval seconds, moves back to m_pos1, waits again and repeats, with each leg lasting
 * m_moveTime seconds.
 */
using UnityEngine;
using DG.Tweening;
public class DangerMove : MonoBehaviour
{
    public GameObject m_snag;
    public Vector3 m_pos1 = new Vector3(0, 0, 0);
    public Vector3 m_pos2 = new Vector3(0, 0, 0);
    public float m_moveTime = 2;
    public float m_moveInterval = 1;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Sequence()
            .Append(m_snag.transform.DOLocalMove(m_pos2, m_moveTime))
            .AppendInterval(m_moveInterval)
            .Append(m_snag.transform.DOLocalMove(m_pos1, m_moveTime))
            .AppendInterval(m_moveInterval)
            .SetLoops(-1);
    }


}
