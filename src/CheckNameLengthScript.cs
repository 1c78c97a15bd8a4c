/*
 * Limits an InputField's name length by refusing typed characters once the existing text measures
 * more than 13 units, with CJK ideographs counting as two.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 检查名字长度
/// </summary>
public class CheckNameLengthScript : MonoBehaviour
{
    public InputField inputField;

    private int MaxLimit = 13;
    
    void Start()
    {
        inputField.onValidateInput = _OnValidateInput;
    }

    char _OnValidateInput(string text, int charIndex, char addedChar)
    {
        // The text is measured before the new character is added, so text measuring exactly 13
        // still accepts one more character; only at 14 or above is input refused.
        if (stringformat(text, MaxLimit) > MaxLimit)
        {
            return '\0';
        }
        else
        {
            return addedChar;
        }
    }

    public int stringformat(string str, int n)
    {

        if (System.Text.Encoding.Default.GetByteCount(str) < n)
        {
            return System.Text.Encoding.Default.GetByteCount(str);
        }
        else
        {
            int tempLength = 0; //临时长度计数
            char[] q = str.ToCharArray();//首先把字符串转成字符串数组
            for (int i = 0; i < q.Length; i++)//开始查找
            {
                // Each character in 0x4E00–0x9FA5 counts 2 and any other counts 1, so ten letters
                // plus two ideographs give 14.
                if (q[i] >= (char)0x4e00 && q[i] <= (char)0x9fa5)
                {
                    tempLength += 2; //查找到一个汉字
                }
                else
                {
                    tempLength++; //查找到一个字符
                }
            }
            return tempLength;
        }
    }
}
