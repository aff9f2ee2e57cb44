/*
 * Every frame, in edit mode too, copies the point-light object's world position into the
 * material's _PointLightPosition0; it does nothing while either reference is unset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PointLightAttriToShader : MonoBehaviour
{

    public GameObject pointLightObj;    // 场景中的点光源对象

    public Material material;           // 要传递属性的材质球

    void Start()
    {



    }

    void Update()
    {

        if (pointLightObj != null && material != null)
        {

            Vector3 pointLightPosition = pointLightObj.transform.position;

            material.SetVector("_PointLightPosition0", pointLightPosition);

        }

    }

}
