/* Loads the listed scripts one after the other, then starts the client. */
var Preloader = {
    load: function (urls) {
        var index = 0;
        function next() {
            if (index >= urls.length) {
                if (window.CALRIBEX && CALRIBEX.LANVARO && typeof CALRIBEX.LANVARO.initialize === 'function') {
                    CALRIBEX.LANVARO.initialize();
                }
                return;
            }
            var script = document.createElement('script');
            script.src = urls[index++];
            script.onload = next;
            script.onerror = next;
            document.body.appendChild(script);
        }
        next();
    }
};
