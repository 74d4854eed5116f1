/*
 * Models a discount-code response: DiscountCodeResult carries an integer Code, a message and a
 * DataList, and that DataList's List holds the DiscountCode entries. Every property is a plain
 * stored field with no checks, so Data or its List stays null when nothing sets them.
 */
using System.Collections.Generic;
using TS.MvvmLight;

namespace AnyDataRecovery.Models
{
    public class DiscountCodeResult
    {
        private int code;

        public int Code
        {
            get { return code; }
            set { code = value; }
        }
        private string _message;

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
        private DataList data;

        public DataList Data
        {
            get { return data; }
            set { data = value; }
        }
    }
    public class DataList
    {
        private List<DiscountCode> list;

        public List<DiscountCode> List
        {
            get { return list; }
            set { list = value; }
        }
    }
    /// <summary>
    /// Derives from BindBase, but its setters only store values and raise no change notification.
    /// Image and LocalImage are separate strings that this class never links.
    /// </summary>
    public class DiscountCode:BindBase
    {
        private string code;

        public string Code
        {
            get { return code; }
            set { this.code = value; }
        }
        private double discount;

        public double Discount
        {
            get { return discount; }
            set { discount = value; }
        }
        private string image;

        public string Image
        {
            get { return image; }
            set { image = value; }
        }
        private string localImage;

        public string LocalImage
        {
            get { return localImage; }
            set { localImage = value; }
        }
    }
}
