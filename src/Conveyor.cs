/*
 * Moves a tracked set of UI objects along a belt with DOTween and spins both wheel graphics to
 * match, keeping the wheels square whenever the rect changes. Objects join or leave the set
 * through Add and Remove, and KillTweens stops the tweens on them and on the wheels.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVAZA
{
    public class Conveyor : UIBehaviour
    {
        public Vector2 Movement;
        public RectTransform StartPosition;

        public RectTransform LeftWheelGraphic;
        public RectTransform RightWheelGraphic;
        
        public List<RectTransform> _objects = new List<RectTransform>();

        public void MoveConveyor(float moveDuration, int amount = 1)
        {
            foreach (var rt in _objects)
            {
                // Targets are taken from the current position, so calling again mid-tween moves
                // each object on from wherever it is now.
                rt.DOAnchorPos(rt.anchoredPosition + Movement * amount, moveDuration);
            }

            // Example: Movement (100, 0) with amount 2 moves the objects 200 right and turns the
            // wheels to -720 degrees; a Movement.x of zero gives no turn.
            var rot = 360f * amount * -Math.Sign(Movement.x);
            LeftWheelGraphic.DORotate(Vector3.forward * rot, moveDuration, RotateMode.FastBeyond360);
            RightWheelGraphic.DORotate(Vector3.forward * rot, moveDuration, RotateMode.FastBeyond360);
        }

        public void Add(RectTransform newObject)
        {
            _objects.Add(newObject);
        }

        public void Remove(RectTransform removeObject)
        {
            _objects.Remove(removeObject);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            LeftWheelGraphic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LeftWheelGraphic.rect.height);
            RightWheelGraphic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, RightWheelGraphic.rect.height);
        }

        public void KillTweens()
        {
            foreach (var rt in _objects)
            {
                rt.DOKill();
            }
            LeftWheelGraphic.DOKill();
            RightWheelGraphic.DOKill();
        }
    }
}
