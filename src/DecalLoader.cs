/*
 * Restores saved graffiti decals as a Unity coroutine by walking every slot of
 * DecalController.instance.decals. A slot with a nonzero saved size and type gets a spawned decal;
 * a slot with a size but type zero has all its graffiti keys zeroed. Cleared slots trigger one
 * base save after the loop, and then the loader destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalLoader : MonoBehaviour
{
    public IEnumerator Start()
    {

        for (int i = 0; i < DecalController.instance.decals.Length; i++)
        {



            // A size of zero marks an empty slot, which is neither loaded nor cleared.
            if (BaseSaveSystem.BaseSave.GetFloat("GraffitiSize" + i) != 0)
            {
                if (BaseSaveSystem.BaseSave.GetInt("GraffitiType" + i) != 0)
                {


                    DecalController.instance.decals[i] = Instantiate(RuntimeResources.Load("DecalBase/Decal"));
                    // The slot index becomes the object's name, so slot 3 is named "3".
                    DecalController.instance.decals[i].name = "" + i;
                    DecalController.instance.decals[i].GetComponent<Decal>().Set();



                    // Each spawn waits 0.1 s, so five decals take about half a second.
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {

                    Debug.Log("decal: " + i);

                    BaseSaveSystem.BaseSave.SetInt("GraffitiType" + i, 0);
                    BaseSaveSystem.BaseSave.SetInt("GraffitiMaterial" + i, 0, false);
                    BaseSaveSystem.BaseSave.SetInt("GraffitiIdDecal" + i, 0, false);
                    BaseSaveSystem.BaseSave.SetFloat("GraffitiSize" + i, 0, false);
                    BaseSaveSystem.BaseSave.SetFloat("GraffitiFarClip" + i, 0, false);
                    BaseSaveSystem.BaseSave.SetPosition("GraffitiPosition" + i, Vector3.zero);
                    BaseSaveSystem.BaseSave.SetPosition("GraffitiRotation" + i, Vector3.zero);

                    // The flag defers saving, so many cleared slots still cause only one save.
                    DecalController.instance.saveRemove = true;



                }
            }

        }

        if (DecalController.instance.saveRemove)
        {
            BaseSaveSystem.BaseSaveControl.Save(ControlGame.instance.Rooms(), ControlGame.instance.AboutBase(), null);
            DecalController.instance.saveRemove = false;
        }

        // The one-second delay postpones removal after the loop ends.
        Destroy(this.gameObject, 1f);
    }
}
