/*
 * Catalogue of purchasable items loaded once from Resources, combining fixed products, timed packs
 * and a generated piggy bank name. Initialize writes PRODUCT_COUNT into the double_coins_group
 * PlayerPrefs key when the key is missing or holds a different value. It then builds
 * SelectedPiggyBankName from PiggyBankName and that stored number. GetURL searches the combined
 * All list by name and returns the platform string from IAP.Get.
 */
using SausageRun;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SausuageRun.Data
{
    public class MerchandiseData : ScriptableObject
    {
        public const string double_coins_group = "double_coins_group";

        public static MerchandiseData Instance { get { return GetInstance(); } }

        public List<IAP> Items;

        public IAP GoldenSkins;
        public IAP NoAds;

        public string PiggyBankName = "Double coins";
        public string SelectedPiggyBankName;

        public SausageRun.Data.TimedIAP StarterPack;
        public SausageRun.Data.TimedIAP CelebPack;
        public SausageRun.Data.TimedIAP SportPack;

        private static MerchandiseData _instance = null;

        public bool CheckBoughtGoldenSkins()
        {
            // True when IAPManager reports either the GoldenSkins product or the no_ads product as
            // bought.
            var has = Singleton<IAPManager>.Instance.CheckProductBought(GoldenSkins) || Singleton<IAPManager>.Instance.CheckProductBought("no_ads");
            return has;
        }


        public List<IAP> All
        {
            get
            {
                // Builds a new list on each access, in the order Items, GoldenSkins, NoAds, then
                // the three timed packs.
                var list = new List<IAP>();

                list.AddRange(Items);
                list.Add(GoldenSkins);
                list.Add(NoAds);
                foreach(var timed in FindTimed())
                {
                    list.Add(timed.IAP);
                }

                return list;
            }
        }

        public List<SausageRun.Data.TimedIAP> FindTimed()
        {
            return new List<SausageRun.Data.TimedIAP>
            {
                StarterPack,
                CelebPack, 
                SportPack 
            };
        }

        public MerchandiseData Initialize()
        {
            if(!PlayerPrefs.HasKey(double_coins_group))
            {
                GenerateDoubleCoinsGroup();
            }
            else
            {
                var value = PlayerPrefs.GetInt(double_coins_group);
                // A stored 2 differs from 4 and is overwritten, so the name becomes "Double coins
                // 4".
                if(value != PRODUCT_COUNT)
                {
                    GenerateDoubleCoinsGroup();
                }
            }
            SelectedPiggyBankName = GetDoubleCoinsName(PiggyBankName);

            return this;
        }

        public static void ResetSelectedPiggyBankName()
        {
            var data = GetInstance();

            data.SelectedPiggyBankName = GetDoubleCoinsName(data.PiggyBankName);
        }

        public string GetURL(string item_name)
        {
            // Returns the first item with a matching Name and throws when none matches. Get may
            // also throw for an unsupported platform.
            var iap = All.FirstOrDefault(element => element.Name == item_name);
            if (iap != null)
            {
                return iap.Get();
            }
            throw new System.NotImplementedException("unknown IAP name requested::" + item_name);
        }


        private const int PRODUCT_COUNT = 4;

        private static string GetDoubleCoinsName(string base_name)
        {
            // PlayerPrefs returns 0 for a missing key, so calling ResetSelectedPiggyBankName
            // before Initialize gives the suffix 0.
            var value = PlayerPrefs.GetInt(double_coins_group);

            var result = string.Format("{0} {1}", base_name, value);

            return result;
        }

        private static void GenerateDoubleCoinsGroup()
        {
            var value = PRODUCT_COUNT;

            PlayerPrefs.SetInt(double_coins_group, value);
        }

        static MerchandiseData GetInstance()
        {
            if (_instance != null)
            {
                return _instance;
            }

            return _instance = Resources.Load<MerchandiseData>("Data/MerchandiseData");
        }
    }
}
