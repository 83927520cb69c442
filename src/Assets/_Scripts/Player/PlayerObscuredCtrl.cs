/*
 * Each frame casts a ray toward the player's parent and makes every ObjBase it hits on the
 * TransparentObj layer transparent. It tracks those objects in a list and restores any the ray
 * stops hitting, so an object stays transparent only while it blocks that line. LateUpdate reads
 * playerParent, set in OnSpawned, and the list, created in Start.
 */
using BlackHole.SceneObject;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Player
{
    public class PlayerObscuredCtrl : MonoBehaviour
    {
        public Transform playerCamera;
        public Transform obscurePoint;
        private List<ObjBase> currentObscureObjs;
        private Transform playerParent;

        public float rayLength = 95;
        public float distanceMagnitude = 100;

        private void OnSpawned()
        {
            playerParent = transform.parent;
        }

        private void Start()
        {
            currentObscureObjs = new List<ObjBase>();
        }

        private void LateUpdate()
        {
            // The origin lies distanceMagnitude units from the parent on the camera's side, e.g.
            // 70 units beyond a camera 30 units away. With rayLength 95 the ray ends 5 units short
            // of the parent.
            Vector3 temp_rayOrigin_Pos = playerParent.position - (playerParent.position - playerCamera.position).normalized * distanceMagnitude;
            Vector3 temp_rayDirection_Dir = (playerParent.position - temp_rayOrigin_Pos).normalized;

            Ray tempRay = new Ray(temp_rayOrigin_Pos, temp_rayDirection_Dir);

            RaycastHit[] hitArray = Physics.RaycastAll(tempRay, rayLength, LayerMask.GetMask("TransparentObj"));

            if (hitArray.Length > 0)
            {
                for (int m = 0; m < hitArray.Length; m++)
                {
                    ObjBase ob = hitArray[m].transform.GetComponent<ObjBase>();

                    if (ob != null)
                    {
                        ob.SetTransparent(true);
                        if (!currentObscureObjs.Contains(ob))
                            currentObscureObjs.Add(ob);
                    }
                }
                // Walks backwards so RemoveAt does not shift entries still to be checked; anything
                // tracked but missing from this frame's hits is restored and dropped.
                for (int n = currentObscureObjs.Count - 1; n >= 0; n--)
                {
                    if (!System.Array.Exists(hitArray, hit => hit.transform.GetComponent<ObjBase>() == currentObscureObjs[n]))
                    {
                        currentObscureObjs[n].SetTransparent(false);
                        currentObscureObjs.RemoveAt(n);
                    }
                }
            }
            else
            {
                if (currentObscureObjs.Count > 0)
                {
                    for (int n = currentObscureObjs.Count - 1; n >= 0; n--)
                    {
                        currentObscureObjs[n].SetTransparent(false);
                        currentObscureObjs.RemoveAt(n);
                    }
                }
            }
        }
    }
}
