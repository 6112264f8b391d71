/*
 * Spawns pooled particle effects and plays them for player deaths, item pickups, power-ups,
 * obstacle impacts, coin collection, new bests and floating text. Each effect is a prefab
 * Transform assigned on the component. The play methods hand it to PoolBoss to spawn at a
 * position, or to follow a parent, and then start the spawned object's ParticleSystem. A player
 * death picks a prefab array by skin, then by sausage type, and indexes it by the death type's
 * integer value. The static PlayPlayerDeath entry routes calls through the singleton instance, and
 * clear despawns the two pool categories these effects use.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;

namespace SausageRun
{
    public class ParticleManager : Singleton<ParticleManager>
    {
        //SPECIAL PARTICLES
        public Transform textParticles;
        /// <summary>
        /// Played by playCoinCollect at the given position, using the prefab's own local rotation.
        /// </summary>
        public Transform coinCollectParticles;
        public Transform newBestParticles;

        //EASY PARTICLES
        public Transform[] smokedDeathParticles;
        /// <summary>
        /// Like every death array, this is indexed by (int)DeathType in playPlayerDeath, so its
        /// slot order must follow that enum; Weisswurst and GillFin sausages on the default skin
        /// use it.
        /// </summary>
        public Transform[] weisswurstDeathParticles;
        /// <summary>
        /// Used for Blutwurst and FireBoots sausages on the default skin; the lookup checks its
        /// length before indexing.
        /// </summary>
        public Transform[] blutwurstDeathParticles;

        //NINJA PARTICLES
        public Transform[] ninjaSmallDeathParticles;
        /// <summary>
        /// Ninja deaths pick among these three by sausage type: small for Weisswurst and GillFin,
        /// medium for Smoked and HoneyBun, large for Blutwurst and FireBoots.
        /// </summary>
        public Transform[] ninjaMediumDeathParticles;
        public Transform[] ninjaLargeDeathParticles;

        //POTATO HEAD PARTICLES
        public Transform[] potatoHeadDeathParticles;

        //SAUSAGE FARM PARTICLES
        public Transform[] carrotDeathParticles;

        //ROBOT FARM PARTICLES
        public Transform[] robotDeathParticles;

        //SMALL ROBOT PARTICLES
        public Transform[] robotSmallDeathParticles;

        //Zombie Death Particle
        public Transform[] zombieDeathParticles;

        //Chocolate Death Particle
        public Transform[] chocolateDeathParticles;

        //Ghost Death Particle
        public Transform[] ghostDeathParticles;

        //Bacon Death Particle
        public Transform[] baconDeathParticles;

        //Skeleton Death Particle
        public Transform[] skeletonDeathParticles;
        //ITEM PARTICLES
        public Transform pickItem;
        /// <summary>
        /// Spawned with PoolBoss.SpawnWithFollow so the effect stays with the object that took the
        /// power-up.
        /// </summary>
        public Transform powerupGrow;
        public Transform powerupShrink;

        //ENDLESS MODE OBSTACLE PARTICLES
        public Transform dustBodyImpact;
        public Transform shieldDestroy;
        public Transform dicerImpact;
        public Transform guillotineImpact;
        public Transform hammerImpact;


        /// <summary>
        /// Lets callers play a death without a reference to the manager; does nothing while no
        /// instance exists, otherwise forwards to the private playPlayerDeath.
        /// </summary>
        public static void PlayPlayerDeath(SkinType skinType, SausageType sausageType, DeathType deathType, Vector3 position)
        {
            if (Singleton<ParticleManager>.Instance != null)
            {
                Singleton<ParticleManager>.Instance.playPlayerDeath(skinType, sausageType, deathType, position);
            }
        }
        protected override void Awake()
        {
            base.Awake();
        }
        /// <summary>
        /// Returns the active instances in both pool categories together, so effects still running
        /// are cut off at once.
        /// </summary>
        public void clear()
        {
            PoolBoss.DespawnAllPrefabsInCategory(StringHelper.particles);
            PoolBoss.DespawnAllPrefabsInCategory(StringHelper.playerDeaths);
        }
        /// <summary>
        /// Spawns the floating-text prefab and passes the string to its TextParticle; nothing
        /// happens if the prefab is unassigned, the pool returns null, or the spawned object has no
        /// TextParticle.
        /// </summary>
        public void playText(string text, Vector3 position)
        {
            if (textParticles != null)
            {
                Transform spawn = PoolBoss.SpawnInPool(textParticles, position, Quaternion.identity);
                TextParticle particle = spawn != null ? spawn.GetComponent<TextParticle>() : null;
                if (particle != null)
                {
                    particle.activate(text);
                }
            }
        }
        #region player particles
        /// <summary>
        /// Chooses at most one prefab from skin, sausage type and death type, and plays it.
        /// Blistered and Frozen spawn nothing. Drown and WaterStream share a single effect for
        /// every skin. Every other death type indexes the chosen array by its integer value.
        /// </summary>
        private void playPlayerDeath(SkinType skinType, SausageType sausageType, DeathType deathType, Vector3 position)
        {   
            if (deathType == DeathType.Blistered || deathType == DeathType.Frozen)
                return;

            Transform inst = null;

            if (deathType == DeathType.Drown || deathType == DeathType.WaterStream)
            {
                // Drown raises the effect 4 units and WaterStream keeps the hit position: a drown
                // at y = 1 plays at y = 5.
                position.y += deathType == DeathType.WaterStream ? 0 : 4;
                // Slot 5 of the smoked array serves both water deaths for every skin and sausage
                // type, so whatever that slot holds is what water deaths show.
                Transform p = smokedDeathParticles[5];
                Transform particleSpawn = PoolBoss.SpawnInPool(p, position, p.localRotation);
                if (particleSpawn != null) particleSpawn.GetComponent<ParticleSystem>().Play();

                return;
            } else if (deathType == DeathType.Hooked || deathType == DeathType.Sliced3)
            {
                deathType = DeathType.Sliced; //Force hooked and sliced3 to use sliced particles
            }

            // Taken after the remap above, so Hooked and Sliced3 read the same slot as Sliced.
            int index = (int)deathType;
            // Unlike the default-skin branch, these skin branches index their arrays without a
            // null or length check, so each array needs a slot for every death type that reaches
            // here.
            if (skinType == SkinType.Carrot)
            {
                inst = PoolBoss.SpawnInPool(carrotDeathParticles[index], position, carrotDeathParticles[index].localRotation);
            }
            else if (skinType == SkinType.Ninja)
            {
                // Sausage types not listed leave inst null, so nothing plays.
                switch (sausageType)
                {
                    case SausageType.Smoked:
                    case SausageType.HoneyBun:
                        inst = PoolBoss.SpawnInPool(ninjaMediumDeathParticles[index], position, ninjaMediumDeathParticles[index].localRotation);
                        break;
                    case SausageType.Weisswurst:
                    case SausageType.GillFin:
                        inst = PoolBoss.SpawnInPool(ninjaSmallDeathParticles[index], position, ninjaSmallDeathParticles[index].localRotation);
                        break;
                    case SausageType.Blutwurst:
                    case SausageType.FireBoots:
                        inst = PoolBoss.SpawnInPool(ninjaLargeDeathParticles[index], position, ninjaLargeDeathParticles[index].localRotation);
                        break;
                }
            }
            else if (skinType == SkinType.PotatoHead)
            {
                inst = PoolBoss.SpawnInPool(potatoHeadDeathParticles[index], position, potatoHeadDeathParticles[index].localRotation);
            }
            else if (skinType == SkinType.Robot)
            {
                // Weisswurst and GillFin use the small robot set; every other sausage type uses
                // the standard robot set.
                if (sausageType == SausageType.Weisswurst || sausageType == SausageType.GillFin)
                {
                    inst = PoolBoss.SpawnInPool(robotSmallDeathParticles[index], position, robotSmallDeathParticles[index].localRotation);

                } else
                {
                    inst = PoolBoss.SpawnInPool(robotDeathParticles[index], position, robotDeathParticles[index].localRotation);
                }
            }
        else if(skinType == SkinType.Zombie)
        {
            inst = PoolBoss.SpawnInPool(zombieDeathParticles[index], position, zombieDeathParticles[index].localRotation);
        }else if(skinType == SkinType.Chocolate)
        {
            inst = PoolBoss.SpawnInPool(chocolateDeathParticles[index], position, chocolateDeathParticles[index].localRotation);
        }else if(skinType == SkinType.Ghost)
        {
            inst = PoolBoss.SpawnInPool(ghostDeathParticles[index], position, ghostDeathParticles[index].localRotation);
        }
        else if (skinType == SkinType.Bacon)
        {
            inst = PoolBoss.SpawnInPool(baconDeathParticles[index], position, baconDeathParticles[index].localRotation);
        }
        else if (skinType == SkinType.Skeleton)
            {
                inst = PoolBoss.SpawnInPool(skeletonDeathParticles[index], position, skeletonDeathParticles[index].localRotation);
            }
            else
            {
                // The default skin checks each array for null and length, so a missing slot simply
                // skips the effect.
                switch (sausageType)
                {
                    case SausageType.Smoked:
                    case SausageType.HoneyBun:
                        if (smokedDeathParticles != null && index < smokedDeathParticles.Length)
                        {
                            inst = PoolBoss.SpawnInPool(smokedDeathParticles[index], position, smokedDeathParticles[index].localRotation);
                        }
                        break;
                    case SausageType.Weisswurst:
                    case SausageType.GillFin:
                        if (weisswurstDeathParticles != null && weisswurstDeathParticles.Length > index)
                        {
                            inst = PoolBoss.SpawnInPool(weisswurstDeathParticles[index], position, weisswurstDeathParticles[index].localRotation);
                        }
                        break;
                    case SausageType.Blutwurst:
                    case SausageType.FireBoots:
                        if (blutwurstDeathParticles != null && blutwurstDeathParticles.Length > index)
                        {
                            inst = PoolBoss.SpawnInPool(blutwurstDeathParticles[index], position, blutwurstDeathParticles[index].localRotation);
                        }
                        break;
                }
            }
            // inst is still null when no branch spawned anything or the pool returned nothing.
            if (inst != null)
            {
                inst.GetComponent<ParticleSystem>().Play();
            }
        }
        #endregion
        #region item pool
        /// <summary>
        /// Skipped when the prefab is unassigned. Like the other one-shot effects, it spawns with
        /// the prefab's own local rotation.
        /// </summary>
        public void playPickItem(Vector3 position)
        {
            if (pickItem == null)
                return;

            Transform instance = PoolBoss.SpawnInPool(pickItem, position, pickItem.localRotation);
            if (instance != null)
            {
                instance.GetComponent<ParticleSystem>().Play();
            }
        }
        /// <summary>
        /// Spawns attached to parent through SpawnWithFollow, so the effect moves with it.
        /// </summary>
        public void playPowerupGrow(Transform parent, Vector3 position)
        {
            if (powerupGrow == null)
            {
                return;
            }
                    
            Transform instance = PoolBoss.SpawnWithFollow(powerupGrow, position, powerupGrow.localRotation, parent);
            if (instance == null)
                return;

            // Forces unit scale on every spawn, whatever scale the pooled instance had before.
            instance.localScale = Vector3.one;
            instance.GetComponent<ParticleSystem>().Play();
        }
        /// <summary>
        /// Places the effect 3.75 units above sender, so a sender at y = 2 gets it at y = 5.75.
        /// Only Enlarge and Shrink are handled; any other item type throws NotImplementedException.
        /// </summary>
        public void playPowerupScale(ItemType type, Transform sender)
        {
            Vector3 position = sender.position + (Vector3.up * 3.75f);
            switch (type)
            {
                case ItemType.Enlarge:
                    playPowerupGrow(sender, position);
                    break;
                case ItemType.Shrink:
                    playPowerupShrink(sender, position);
                    break;
                default:
                    throw new System.NotImplementedException("unknown item requeted for scale powerup::" + type.ToString());
            }
        }
        /// <summary>
        /// Mirrors playPowerupGrow with the shrink prefab, including following parent and resetting
        /// scale to one.
        /// </summary>
        public void playPowerupShrink(Transform parent, Vector3 position)
        {
            if (powerupShrink != null)
            {
                Transform instance = PoolBoss.SpawnWithFollow(powerupShrink, position, powerupShrink.localRotation, parent);
                if (instance != null)
                {
                    instance.localScale = Vector3.one;
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        /// <summary>
        /// Played at a fixed world position and not attached to anything, unlike the grow and
        /// shrink effects.
        /// </summary>
        public void playShieldDestroy(Vector3 position)
        {
            if (shieldDestroy != null)
            {
                Transform instance = PoolBoss.SpawnInPool(shieldDestroy, position, shieldDestroy.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        #endregion
        #region endless mode obstacle particles
        /// <summary>
        /// The impact and special-effect methods below share one pattern: skip if the prefab is
        /// unassigned, spawn at the position with the prefab's local rotation, then play only if
        /// the pool returned an instance.
        /// </summary>
        public void playBodyImpact(Vector3 position)
        {
            if (dustBodyImpact != null)
            {
                Transform instance = PoolBoss.SpawnInPool(dustBodyImpact, position, dustBodyImpact.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        public void playDicerImpact(Vector3 position)
        {
            if (dicerImpact != null)
            {
                Transform instance = PoolBoss.SpawnInPool(dicerImpact, position, dicerImpact.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        public void playGuillotineImpact(Vector3 position)
        {
            if (guillotineImpact != null)
            {
                Transform instance = PoolBoss.SpawnInPool(guillotineImpact, position, guillotineImpact.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        public void playHammerImpact(Vector3 position)
        {
            if (hammerImpact != null)
            {
                Transform instance = PoolBoss.SpawnInPool(hammerImpact, position, hammerImpact.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        #endregion
        #region special particles
        public void playCoinCollect(Vector3 position)
        {
            if (coinCollectParticles != null)
            {
                Transform instance = PoolBoss.SpawnInPool(coinCollectParticles, position, coinCollectParticles.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        public void playNewBest(Vector3 position)
        {
            if (newBestParticles != null)
            {
                Transform instance = PoolBoss.SpawnInPool(newBestParticles, position, newBestParticles.localRotation);
                if (instance != null)
                {
                    instance.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        #endregion
    }
}
