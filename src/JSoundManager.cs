namespace Zensator
{
    using UnityEngine;

    public class JSoundManager : JSingleton<JSoundManager>
    {
        private AudioSource _bgm;
        private AudioSource _effect;

        /// <summary>
        /// Plays the clip "Sounds/"+name from Resources as the background music, on the first
        /// AudioSource of this object.
        /// </summary>
        public void PlayBGM(string name, bool loop)
        {
            if (_bgm == null)
                _bgm = gameObject.AddComponent<AudioSource>();
            _bgm.clip = Resources.Load<AudioClip>("Sounds/" + name);
            _bgm.loop = loop;
            _bgm.Play();
        }

        public void PlayEffectSync(string name, float volume)
        {
            if (_effect == null)
                _effect = gameObject.AddComponent<AudioSource>();
            _effect.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name), volume);
        }
    }
}
