/*
 * Builds and caches shop lookups from the XML-loaded maps in GameData: goods kinds grouped by
 * module, and goods lists grouped by kind. Each list is built on the first request for its key,
 * and the same list object is returned on later calls. Later edits to the GameData maps are
 * therefore not seen, and a caller that changes a returned list changes the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelteLix
{
    public class ShopXMLManager : EventDispatcher
    {
        private static ShopXMLManager _instance;

        private HashMap _goodsListMap;
        private HashMap _goodsKindMap;
        /// <summary>
        /// Module names are compared without regard to case by getModuleList.
        /// </summary>
        public static String BuildingModule = "building";
        public static String ShopModule = "shop";
        public static String ShiBingModule = "shibing";

        public ShopXMLManager()
        {
            init();
        }

        public static ShopXMLManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ShopXMLManager();
                }
                return _instance;
            }
        }

        private void init()
        {
            _goodsListMap = new HashMap();
            _goodsKindMap = new HashMap();
        }

        public List<ShopGoodsKindBean> getModuleList(String module)
        {
            List<ShopGoodsKindBean> array = null;
            ShopGoodsKindBean shopGoodsKindBean = null;
            // Lowercasing makes "Shop" and "shop" share one cache entry. A null module throws
            // here.
            module = module.ToLower();
            if (_goodsKindMap.contains(module))
            {
                return (List<ShopGoodsKindBean>)_goodsKindMap.get(module);
            }

            array = new List<ShopGoodsKindBean>();
            System.Collections.ArrayList keyLists = GameData.shopGoodsKindXMLMap.getKeyList();

            int l = keyLists.Count;
            for (int i = 0; i < l; i++)
            {
                shopGoodsKindBean = (ShopGoodsKindBean)GameData.shopGoodsKindXMLMap.get(keyLists[i]);
                if (shopGoodsKindBean == null)
                {
                    continue;
                }
                if (shopGoodsKindBean.module.ToLower() == module)
                {
                    array.Add(shopGoodsKindBean);
                }
            }
            // An empty result is cached too, so a module with no kinds is not scanned again.
            _goodsKindMap.put(module, array);
            return array;
        }

        public List<ShopGoodsListBean> getGoodsList(String kind)
        {
            List<ShopGoodsListBean> goodsList = null;

            ShopGoodsListBean shopGoodsListBean = null;

            kind = StringUtil.chgSpace(kind);
            // If StringUtil.chgSpace leaves an empty string, null is returned instead of an empty
            // list.
            if (kind == string.Empty)
            {
                return null;
            }

            goodsList = (List<ShopGoodsListBean>)_goodsListMap.get(kind);
            if (goodsList != null)
            {
                return goodsList;
            }

            goodsList = new List<ShopGoodsListBean>();
            System.Collections.ArrayList keyLists = GameData.shopGoodsListXMLMap.getKeyList();

            int l = keyLists.Count;
            for (int i = 0; i < l; i++)
            {
                shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(keyLists[i]);
                if (shopGoodsListBean == null)
                {
                    continue;
                }
                // Unlike modules, kinds must match exactly, including case.
                if (shopGoodsListBean.goodsKind == kind)
                {
                    goodsList.Add(shopGoodsListBean);
                }
            }

            //按id升序排序
            goodsList = goodsList.OrderBy(ShopGoodsListBean => ShopGoodsListBean.goodsID).ToList();
            // The list is sorted by goodsID before caching. OrderBy is stable, so equal IDs keep
            // the key-list order.
            _goodsListMap.put(kind, goodsList);
            return goodsList;
        }
    }
}
