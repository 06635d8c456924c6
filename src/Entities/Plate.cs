using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// A platform of the level, placed by the generator.
    /// </summary>
    public class Plate : Node
    {
        public PlatePosition position;
        public bool passed;
        public int index;

        public bool moving => DOTween.IsTweening(this);

        public void SetIndex(int index)
        {
            this.index = index;
        }

        /// <summary>Keeps the plate turning a full circle every four seconds, from wherever it stands.</summary>
        public void StartAnimation()
        {
            DOTween.To(() => rotationY, SetRotationY, 360, 4).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1).SetTarget(this);
        }
    }
}
