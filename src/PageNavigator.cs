/*
 * Holds one page Uri, set in the constructor and replaceable through its setter.
 */
using System;

namespace MetroSnake
{
    public class PageNavigator
    {
        public Uri PageUri { get; set; }

        public PageNavigator(Uri pageUri)
        {
            this.PageUri = pageUri;
        }
    }
}
