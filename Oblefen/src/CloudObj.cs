/*
 * Spawns a cloud sprite that drifts across the map window. Create loads the cloud prefab and rolls
 * a random vertical flip, height, depth, size, opacity, speed and start delay. It then sets a
 * position tween that carries the cloud to the mirrored x on the other side. When the tween ends
 * it calls DestroyMyself by name, which asks an open PvE window for one new cloud before
 * destroying this one.
 */
using System;
using Oblefen.Tasks;
using TELRELIN;
using UnityEngine;

public class CloudObj : MonoBehaviour
{
    public TweenPosition m_Tween = new TweenPosition();
    public UISprite      m_Sprite = new UISprite();

    public static CloudObj Create(Transform parent, Vector3 loc,
                                  int upDivide, int downDivide, float leftDivide, float rightDivide)
    {
        System.Random rand = new System.Random();

        CloudObj self = GData.dataLoadManager.LoadObject("CloudObj", "ResGUI/MapWnd/").GetComponent<CloudObj>();

        self.transform.parent = parent;

        float flipAngleX = (rand.Next(0, 2) == 0) ? 0 : 180;
        float angleY = 0;
        float startX = (angleY == 180) ? leftDivide : rightDivide;
        // Next excludes its upper bound, so downDivide must not exceed upDivide; equal values give
        // that exact height.
        float startY = rand.Next(downDivide, upDivide);
        float depthZ = (rand.Next(0, 2) == 0) ? 1 : -48;
        // A scale factor from 0.5 to 1.0.
        float scaleFactor = rand.Next(5, 11) / 10f;
        // Integer division: a roll of 40 to 199 divided by 4 gives 10 to 49 seconds.
        float duration = rand.Next(40, 200) / 4;
        float AlphaValue;
        // Rolls 0 to 5: three of six rolls give full opacity, two give 0.7 and one gives 0.4.
        int alphaRoll = rand.Next(0, 6);
        if (alphaRoll < 3)
        {
            AlphaValue = 1;
        }
        else if (alphaRoll < 5)
        {
            AlphaValue = 0.7f;
        }
        else
        {
            AlphaValue = 0.4f;
        }

        Vector3 Scale = new Vector3(self.transform.localScale.x * scaleFactor,
                                    self.transform.localScale.y * scaleFactor, 1);
        NGUITools.SetActive(self.gameObject, true);
        self.transform.localPosition = new Vector3(startX, startY, depthZ);
        self.transform.Rotate(new Vector3(flipAngleX, angleY, 0));
        self.transform.localScale = Scale;
        self.m_Sprite.alpha = AlphaValue;
        self.m_Tween.from = self.transform.localPosition;
        // The tween ends at the mirrored x, so a start at 600 ends at -600, with height and depth
        // unchanged.
        self.m_Tween.to = new Vector3(-self.transform.localPosition.x,
                                      self.transform.localPosition.y,
                                      self.transform.localPosition.z);
        self.m_Tween.duration = duration;
        self.m_Tween.callWhenFinished = "DestroyMyself";
        // The delay runs from 0 to 9.9 seconds, which staggers clouds created together.
        self.m_Tween.delay = rand.Next(0, 100) / 10f;
        self.m_Tween.enabled = true;

        return self;
    }

    public void DestroyMyself()
    {
        if (PvEWnd.m_Self != null)
        {
            GeneralWnd<PvEWnd>.m_Self.CreateCloudObj(1);
        }
        GameObject.DestroyObject(this.gameObject);
    }
}
