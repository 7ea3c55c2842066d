/*
 * Plays particle feedback on a role for a makeup choice. Hair categories replay a particle system
 * already in the scene, and face categories instantiate particle/particle_lip under the role's
 * head bone, shifted by a per-feature offset, with eyes and brows placing a second copy for the
 * other side. Each of the two slots holds at most one instance, destroying the previous one when a
 * new one is placed.
 */
using ZenmeNia;
using UnityEngine;
namespace Game.Makeup
{
    public class MakeupEffectControl : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _makeupEyeParticle;
        [SerializeField]
        private ParticleSystem _makeupLipParticle;
        [SerializeField]
        private ParticleSystem _paintingParticle;
        [SerializeField]
        private ParticleSystem _hairParticle;
        [SerializeField]
        private ParticleSystem _fingerParticle;

        /// <summary>
        /// Instance placed by PlayOnTarget; replaced on every call.
        /// </summary>
        private GameObject _particleObj;
        /// <summary>
        /// Instance placed by PlayOnTarget2, kept in its own slot so both eyes or both brows show
        /// at once.
        /// </summary>
        private GameObject _temp1;

        /// <summary>
        /// Offsets are in the head bone's local space; left and right pairs differ only in the sign
        /// of z.
        /// </summary>
        private Vector3 _lipOffset = new Vector3(-0.02f, 0.115f, 0);
        private Vector3 _leftEyeOffset = new Vector3(-0.0832f, 0.095f, 0.042f);
        private Vector3 _rightEyeOffset = new Vector3(-0.0832f, 0.095f, -0.042f);
        private Vector3 _leftBrowOffset = new Vector3(-0.13f,0.123f,0.03f);
        private Vector3 _rightBrowOffset = new Vector3(-0.13f, 0.123f, -0.03f);

        private Vector3 _beardOffset = new Vector3(-0.004f,0.115f,0f);
        private Vector3 _moustacheOffset = new Vector3(-0.05f, 0.132f, 0f);

        public void PlayEffect(GameMakeupCategory category, TallenorRoleEntity role)
        {
            switch(category)
            {
                case GameMakeupCategory.Eyecolor:
                case GameMakeupCategory.Eyelash:
                    PlayOnTarget(role, @"particle/particle_lip", _leftEyeOffset);
                    PlayOnTarget2(role, @"particle/particle_lip", _rightEyeOffset);
                    break;
                case GameMakeupCategory.Lipstick:
                    PlayOnTarget(role, @"particle/particle_lip", _lipOffset);
                    break;
                case GameMakeupCategory.Hair:
                case GameMakeupCategory.HairBoy:
                    _hairParticle.Play();
                    break;
                case GameMakeupCategory.Beard:
                    PlayOnTarget(role, @"particle/particle_lip", _beardOffset);
                    break;
                case GameMakeupCategory.Moustache:
                    PlayOnTarget(role, @"particle/particle_lip", _moustacheOffset);
                    break;
                case GameMakeupCategory.Eyebrow:
                    PlayOnTarget(role, @"particle/particle_lip", _leftBrowOffset);
                    PlayOnTarget2(role, @"particle/particle_lip", _rightBrowOffset);
                    break;
                // Any other category plays no effect.
                default:
                    break;
            }
        }

        /// <summary>
        /// The offset is added to the prefab's local position after parenting to the head bone, so
        /// the prefab's own placement is kept and shifted.
        /// </summary>
        private void PlayOnTarget(TallenorRoleEntity role, string path, Vector3 offset)
        {
            Transform bone = role.Body.GetBone(TallenorRoleBoneID.Head).transform;
            if (bone == null) return;
            if (_particleObj != null)
            {
                GameObject.Destroy(_particleObj);
            }
            _particleObj = TallenorLoad.Instantiate(path, bone, TallenorLoad.TransStayOption.Non);
            _particleObj.transform.localPosition += offset;
        }

        private void PlayOnTarget2(TallenorRoleEntity role, string path, Vector3 offset)
        {
            Transform bone = role.Body.GetBone(TallenorRoleBoneID.Head).transform;
            if (_temp1 != null)
            {
                GameObject.Destroy(_temp1);
            }
            _temp1 = TallenorLoad.Instantiate(path, bone, TallenorLoad.TransStayOption.Non);
            _temp1.transform.localPosition += offset;
        }
    }
}
