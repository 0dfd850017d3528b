/*
 * Fades a UI Text or Image in and out by stepping its alpha, or dissolves it by stepping the
 * Desintegration value of a _2dxFX_DesintegrationFX on the same object. Each change is one step
 * every speed seconds inside a coroutine. The public entry points check isDesintegrated and
 * activeSelf, then start a coroutine by name. The Default variants pick fading or dissolving from
 * defaultIsTransparent, and the WithDelay variants defer the same call by delay seconds through
 * Invoke. Both effects share isDesintegrated, so an object that has faded out also counts as
 * hidden for Integrate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class A_Desintegration2dObj : MonoBehaviour
{
    public bool auto;
    /// <summary>
    /// Static, so there is one flag for every instance. Each coroutine sets it when it starts and
    /// clears it when it finishes, so one instance finishing clears it even while another is still
    /// animating.
    /// </summary>
    public static bool desintegrateProcessing = false;
    /// <summary>
    /// When set, the coroutines that hide the object disable a Button on the same object and the
    /// ones that show it enable it again, so a Button component must then be present.
    /// </summary>
    public bool buttonIsBlocked;
    /// <summary>
    /// Set true at the end of a dissolve or fade-out and false at the end of the reverse. The
    /// public methods use it to refuse a second hide or a second show.
    /// </summary>
    public bool isDesintegrated = false;
    public float delay = 0f;
    public bool isText = false;
    public bool doNotDissapearOnStart = false;
    public bool defaultIsTransparent = true;
    /// <summary>
    /// Seconds waited between ticks, while step is the change per tick. With 0.05 and 0.05, a full
    /// fade takes about 20 ticks, roughly one second.
    /// </summary>
    public float speed = 0.05f;
    public float step = 0.05f;

    public void Start()
    {
        // Detected at start so that the fade coroutines change the Text colour instead of an Image
        // colour.
        if (gameObject.GetComponent<Text>() != null)
        {
            isText = true;
        }
        // Hides the object at start unless told not to. Since isDesintegrated begins false, the
        // hide goes ahead whenever the object is active.
        if (!doNotDissapearOnStart)
        {
            if (defaultIsTransparent == true)
            {
                BecomeTransparent();
            }
            else
            {
                Desintegrate();
            }
        }
    }

    void OnEnable()
    {
        // With auto set, enabling starts an endless cycle: the fade-out starts the fade-in when it
        // ends, and the fade-in starts the fade-out.
        if (auto == true)
        {
            StartCoroutine("BecomingTransparent");
        }
    }

    // Вызов методов без указания исчезновения, ,для автоматизации прозрачности кнопок и надописей
    public void DefaultDisappearWithDelay()
    {
        if (defaultIsTransparent == true)
        {
            BecomeTransparentWithDelay();
        }
        else
        {
            DesintegrateWithDelay();
        }
    }

    public void DefaultAppearWithDelay()
    {
        if (defaultIsTransparent == true)
        {
            BecomeOpaqueWithDelay();
        }
        else
        {
            IntegrateWithDelay();
        }
    }

    public void DefaultDisappear()
    {
        if (defaultIsTransparent == true)
        {
            BecomeTransparent();
        }
        else
        {
            Desintegrate();
        }
    }

    public void DefaultAppear()
    {
        if (defaultIsTransparent == true)
        {
            BecomeOpaque();
        }
        else
        {
            Integrate();
        }
    }

    // Вызов методов посредством InvokeMethod
    public void DesintegrateWithDelay()
    {
        // Invoke calls the method by its name after delay seconds, so renaming Desintegrate breaks
        // this call without a compile error.
        Invoke("Desintegrate", delay);
    }

    public void IntegrateWithDelay()
    {
        Invoke("Integrate", delay);
    }

    public void Desintegrate()
    {
        // Only hides an object that is currently shown and active, because a coroutine cannot be
        // started on an inactive object.
        if (isDesintegrated == false && gameObject.activeSelf == true)
        {
            StartCoroutine("Desintegration");
        }
    }

    public void Integrate()
    {
        if (isDesintegrated == true && gameObject.activeSelf == true)
        {
            StartCoroutine("Integration");
        }
    }

    public void BecomeTransparentWithDelay()
    {
        Invoke("BecomeTransparent", delay);
    }

    public void BecomeOpaqueWithDelay()
    {
        Invoke("BecomeOpaque", delay);
    }

    public void BecomeTransparent()
    {
        if (isDesintegrated == false && gameObject.activeSelf == true)
        {
            StartCoroutine("BecomingTransparent");
        }
    }

    public void BecomeOpaque()
    {
        if (isDesintegrated == true && gameObject.activeSelf == true)
        {
            StartCoroutine("BecomingOpaque");
        }
    }

    // Методы, вызываемые конкретными корутинами
    IEnumerator Desintegration()
    {
        desintegrateProcessing = true;
        if (buttonIsBlocked) GetComponent<Button>().enabled = false;

        // Raises the effect value by step per tick until it reaches 0.95, then snaps it to exactly
        // 1. For example, with step 0.05 and a start at 0, this takes about 19 ticks before the
        // snap.
        while (gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration < 0.95f)
        {
            gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration += step;
            yield return new WaitForSeconds(speed);
        }

        gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = 1f;
        isDesintegrated = true;
        desintegrateProcessing = false;
    }

    IEnumerator BecomingOpaque()
    {
        desintegrateProcessing = true;

        if (isText == true)
        {
            // Adds step to alpha until it reaches 1. With step 0.05 and a start at 0, the loop
            // ends after about 20 ticks.
            while (gameObject.GetComponent<Text>().color.a < 1f)
            {
                // The colour is rebuilt with the same RGB and a higher alpha because Color is a
                // struct returned by value, so its alpha cannot be assigned in place.
                gameObject.GetComponent<Text>().color = new Color(gameObject.GetComponent<Text>().color.r, gameObject.GetComponent<Text>().color.g, gameObject.GetComponent<Text>().color.b, gameObject.GetComponent<Text>().color.a + step);
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {
            while (gameObject.GetComponent<Image>().color.a < 1f)
            {
                gameObject.GetComponent<Image>().color = new Color(gameObject.GetComponent<Image>().color.r, gameObject.GetComponent<Image>().color.g, gameObject.GetComponent<Image>().color.b, gameObject.GetComponent<Image>().color.a + step);
                yield return new WaitForSeconds(speed);
            }
        }
        // Re-enables the Button only after the text or image is fully visible again.
        if (buttonIsBlocked) GetComponent<Button>().enabled = true;
        isDesintegrated = false;
        desintegrateProcessing = false;
        // In auto mode the cycle continues: StopAllCoroutines ends every coroutine of this
        // component, including this one, and then the fade-out begins again.
        if (auto == true)
        {
            StopAllCoroutines();
            StartCoroutine("BecomingTransparent");
        }
    }

    IEnumerator BecomingTransparent()
    {
        desintegrateProcessing = true;
        if (buttonIsBlocked) GetComponent<Button>().enabled = false;

        if (isText == true)
        {
            while (gameObject.GetComponent<Text>().color.a > 0f)
            {
                gameObject.GetComponent<Text>().color = new Color(gameObject.GetComponent<Text>().color.r, gameObject.GetComponent<Text>().color.g, gameObject.GetComponent<Text>().color.b, gameObject.GetComponent<Text>().color.a - step);
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {
            while (gameObject.GetComponent<Image>().color.a > 0f)
            {
                gameObject.GetComponent<Image>().color = new Color(gameObject.GetComponent<Image>().color.r, gameObject.GetComponent<Image>().color.g, gameObject.GetComponent<Image>().color.b, gameObject.GetComponent<Image>().color.a - step);
                yield return new WaitForSeconds(speed);
            }
        }

        // Marks the object hidden after the fade. The Button stays disabled until a fade-in or an
        // Integration finishes.
        isDesintegrated = true;
        desintegrateProcessing = false;
        if (auto == true)
        {
            StopAllCoroutines();
            StartCoroutine("BecomingOpaque");
        }
    }

    IEnumerator Integration()
    {
        desintegrateProcessing = true;

        // Lowers the effect value by step each tick, clamping it at 0 so the loop ends on the tick
        // that would have gone negative.
        while (gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration > 0f)
        {
            gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration -= step;
            if (gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration < 0f)
            {
                gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = 0f;
            }
            yield return new WaitForSeconds(speed);
        }
        isDesintegrated = false;
        // Forces the end value to 0 even when the loop never ran because the value was already 0.
        gameObject.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = 0f;
        if (buttonIsBlocked) GetComponent<Button>().enabled = true;
        desintegrateProcessing = false;
    }
}
