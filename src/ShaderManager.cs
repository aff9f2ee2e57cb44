/*
 * A lazily created singleton holds four UI shaders looked up by name through Shader.Find. InitCo
 * spreads the lookups over frames when run as a coroutine. Init drains the same enumerator at
 * once, so every field is set when it returns. Destroy only clears the fields and leaves the
 * instance in place.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the UI shaders, found once by name.
/// </summary>
public class ShaderManager
{
    public Shader transparent_colored_shader_;
    public Shader grey_color_shader_;
    public Shader text_shader_;
    public Shader background_shader_;

    static private ShaderManager instance = null;
    static public ShaderManager Instance()
    {
        if (instance == null)
        {
            instance = new ShaderManager();
        }
        return instance;
    }

    public void Init()
    {
        // Each MoveNext runs the coroutine up to its next yield, so this empty loop performs all
        // four lookups within one call.
        IEnumerator init_co = InitCo();
        while (init_co.MoveNext())
        {
        }
    }

    /// <summary>
    /// Finds one shader a frame.
    /// </summary>
    public IEnumerator InitCo()
    {
        transparent_colored_shader_ = Shader.Find("Unlit/Transparent Colored");
        yield return null;
        grey_color_shader_ = Shader.Find("Unlit/Transparent Colored Grey");
        yield return null;
        text_shader_ = Shader.Find("Unlit/Text");
        yield return null;
        background_shader_ = Shader.Find("Unlit/Background");
    }

    public void Destroy()
    {
        transparent_colored_shader_ = null;
        grey_color_shader_ = null;
        text_shader_ = null;
        background_shader_ = null;
    }
}
