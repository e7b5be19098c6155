/*
 * Fades in a logo sprite while darkening a background sprite named BgLogo, then loads the next
 * scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class LogoMenu : MonoBehaviour {
    private SpriteRenderer sprite, bg;
    private float speed_color, time_display;

    private void Start () {
        sprite = GetComponent<SpriteRenderer> ();
        bg = GameObject.Find ("BgLogo").GetComponent<SpriteRenderer>();
        sprite.color = new Color (1f, 1f, 1f, 0f);
        speed_color = 0.25f;
        time_display = 1.75f;
        StartCoroutine (DoChangeOpacity ());
    }

    private void Update () {

    }

    private IEnumerator DoChangeOpacity () {
        yield return new WaitForSeconds (time_display / 3f);

        // Each frame, alpha rises by speed_color times 0.02, starting at 0.005 and growing 0.5%
        // per frame, while the background's RGB drops by a fifth of that step.
        while (sprite.color.a < 1f) {
            float change = Mathf.Lerp (0, 1, speed_color * 0.02f);
            sprite.color += new Color (0, 0, 0, change);
            bg.color -= new Color (change/5, change/5, change/5, 0);

            speed_color *= 1.005f;
            yield return new WaitForEndOfFrame ();
        }

        // The full logo stays visible for time_display (1.75 s) before the scene switch.
        yield return new WaitForSeconds (time_display);

        int lvl = SceneManager.GetActiveScene ().buildIndex;
        SceneManager.LoadScene (lvl + 1);
    }
}
