/*
 * Wraps one static ProductRepository for orders, settings, features and coupons. Reads take a
 * security key and an id or code. Writes take a whole Order and pass the repository's long or
 * boolean straight back. No pricing, coupon checks or order-state rules run in this layer.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class ProductDataService
    {
        static ProductRepository productRepository = new ProductRepository();

        /// <summary>
        /// Returns a list of Order objects for the member id, as supplied by the repository.
        /// </summary>
        public List<Order> GetOrderIdByMember(string securityKey, long memberId)
        {
            return productRepository.GetOrderIdByMember(securityKey, memberId);
        }

        public Order GetOrderById(string securityKey, long orderId)
        {
            return productRepository.GetOrderById(securityKey, orderId);
        }

        public Setting GetSetting(string securityKey)
        {
            return productRepository.GetSetting(securityKey);
        }

        public Feature GetFeatureById(string securityKey, int featureId)
        {
            return productRepository.GetFeatureById(securityKey, featureId);
        }

        /// <summary>
        /// A single code can yield a list. Nothing here filters it or checks it is unique, so
        /// callers must handle empty or multiple matches.
        /// </summary>
        public List<Coupon> GetCoupon(string securityKey, string couponCode)
        {
            return productRepository.GetCoupon(securityKey, couponCode);
        }

        /// <summary>
        /// Returns the repository's long result unchanged, and the order is passed on without
        /// validation.
        /// </summary>
        public long SaveOrder(Order order)
        {
            return productRepository.SaveOrder(order);
        }

        /// <summary>
        /// The boolean from the repository is the only sign of success this method gives.
        /// </summary>
        public bool UpdateOrder(Order order)
        {
            return productRepository.UpdateOrder(order);
        }
    }
}
