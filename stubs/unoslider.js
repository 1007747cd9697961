// Stand-in for the third-party slider script unoslider.js (a jQuery plugin in no registry): shows one
// slide at a time at the given size, advances every slideshow.speed seconds when autostart is on, and
// shows previous/next buttons when navigation is set.
(function ($) {
    $.fn.unoslider = function (options) {
        return this.each(function () {
            var list = $(this), slides = list.children('li'), current = 0;
            list.css({ position: 'relative', width: options.width, height: options.height, listStyle: 'none', margin: 0, padding: 0, overflow: 'hidden' });
            slides.find('img').css({ width: options.width, height: options.height });
            function show(index) {
                current = (index + slides.length) % slides.length;
                slides.hide().eq(current).show();
            }
            if (options.navigation) {
                $('<button type="button" class="unoslider-next">&gt;</button>').click(function () { show(current + 1); }).insertAfter(list);
                $('<button type="button" class="unoslider-prev">&lt;</button>').click(function () { show(current - 1); }).insertAfter(list);
            }
            if (options.slideshow && options.slideshow.autostart) {
                setInterval(function () { show(current + 1); }, options.slideshow.speed * 1000);
            }
            show(0);
        });
    };
})(jQuery);
