/*
 * Loops a hint animation forever: the first child slides to local x 200 in 0.5 s, pauses 0.3 s,
 * then slides to x -100.
 */
using DG.Tweening;
using UnityEngine;

public class NoviceGuide : MonoBehaviour
{
    private Transform m_finger;
    // Start is called before the first frame update
    void Start()
    {
        m_finger = this.transform.GetChild(0);
        Sequence sequencePage = DOTween.Sequence();
        sequencePage.Append(m_finger.DOLocalMoveX(200f, 0.5f)).AppendInterval(0.3f).
            Append(m_finger.DOLocalMoveX(-100f, 0.5f)).SetLoops(-1);
    }

}
