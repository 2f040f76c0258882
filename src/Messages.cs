/*
 * A single shared text popup: the first instance becomes the static messages reference and hides
 * itself on Start. ShowMessage activates it and cancels any pending hide, so a new message gets
 * its full time, then hides it again after the given seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Messages : MonoBehaviour
{
    public static Messages messages;
    public Text messageText;

    void Awake()
    {
        if(messages != null)
        {
            Destroy(this);
            return;
        }
        messages = this;
    }
    void Start()
    {
        gameObject.SetActive(false);
    }
    public void ShowMessage(string message, float time = 3f)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        messageText.text = message;
        StartCoroutine(HideMessage(time));
    }

    IEnumerator HideMessage(float messageTime)
    {
        yield return new WaitForSeconds(messageTime);
        gameObject.SetActive(false);
    }
}
