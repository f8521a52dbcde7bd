/*
 * Singleton, built from a resource prefab, that clones its Miss and Hit templates on request. Each
 * clone is activated before it is returned, so the templates themselves may stay inactive.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    [SingletonPrefab("[Resource]EffectController")]
    public class EffectController : Singleton<EffectController>
    {
        public Miss MissEffect;
        public Hit HitEffect;

        public Miss GetMissEffect()
        {
            var miss = Instantiate(MissEffect);
            miss.gameObject.SetActive(true);

            return miss;
        }

        public Hit GetHitEffect()
        {
            var hit = Instantiate(HitEffect);
            hit.gameObject.SetActive(true);

            return hit;
        }
    }
}
