using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// Opens and closes the message boxes: the children of this object, found by name, each with a Title
    /// and a Message text and Yes and No buttons. A button shows only when the args give it a text, and a
    /// tap on it hands its result to the args' callback.
    /// </summary>
    public class MessageBoxManager : MonoBehaviour
    {
        public class MessageBoxArgs
        {
            public string titleText;
            public string messageText;
            public string yesText;
            public string noText;
            public Action<MessageBoxResult> resultCallback;
        }

        private static MessageBoxManager instance;

        public static MessageBoxManager Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<MessageBoxManager>();
                    if (!instance)
                        Debug.Log("Can not find MessageBoxManager instance");
                }
                return instance;
            }
        }

        public void Open(string boxName, MessageBoxArgs args)
        {
            Transform box = transform.Find(boxName);
            if (box == null)
            {
                Debug.LogErrorFormat("Invalid message box {0}", boxName);
                return;
            }

            box.Find("Title").GetComponent<Text>().text = args.titleText;
            box.Find("Message").GetComponent<Text>().text = args.messageText;
            SetButton(box.Find("Yes"), args.yesText, () => args.resultCallback(MessageBoxResult.Yes));
            SetButton(box.Find("No"), args.noText, () => args.resultCallback(MessageBoxResult.No));
            box.gameObject.SetActive(true);
        }

        /// <summary>
        /// The boxes have no closing animation, so a box closes at once either way.
        /// </summary>
        public void Close(string boxName, bool immediately)
        {
            Transform box = transform.Find(boxName);
            if (box != null)
            {
                box.gameObject.SetActive(false);
            }
        }

        private static void SetButton(Transform button, string text, UnityAction onClick)
        {
            button.gameObject.SetActive(!string.IsNullOrEmpty(text));
            button.GetComponent<Text>().text = text;

            var clicked = button.GetComponent<Button>().onClick;
            clicked.RemoveAllListeners();
            clicked.AddListener(onClick);
        }
    }
}
