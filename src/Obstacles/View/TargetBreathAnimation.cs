/*
 * Runs an endless idle animation with DOTween: a linear full turn around Y that repeats
 * incrementally, plus an eased up-and-down bob. Both tweens are killed when the object is
 * destroyed.
 */
using DG.Tweening;
using UnityEngine;

namespace Obstacles.View
{
    public class TargetBreathAnimation : MonoBehaviour
    {
        [SerializeField] private float _yOffset = 0.2f;
        [SerializeField] private float _duration = 1;
        private Sequence _sequence;
        private Tween _tween;

        private void Start()
        {
            _sequence = DOTween.Sequence();

            Vector3 r = transform.rotation.eulerAngles;

            _tween = transform.DORotate(new Vector3(0, r.y + 360, 0),  _duration, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Incremental);

            _sequence.Append(transform.DOLocalMoveY(transform.position.y + _yOffset, _duration, false)
                    .SetEase(Ease.InOutQuad))
                .SetLoops(-1, LoopType.Yoyo);
        }

        private void OnDestroy()
        {
            // Killing the tweens here stops their infinite loops from driving a destroyed
            // transform.
            _sequence?.Kill();
            _tween?.Kill();
        }
    }
}
