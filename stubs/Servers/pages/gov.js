// Stand-in for the gov platform pages' shared script: API calls with the headers the real pages send.
function heads() {
    return { access_token: localStorage.getItem('access_token') || '', regioncode: '370001', regionguid: '1487001', timestamp: String(Date.now()) };
}

function api(method, path, body) {
    return $.ajax({ url: path, type: method, dataType: 'json', contentType: 'application/json', headers: heads(), data: body ? JSON.stringify(body) : undefined });
}

// The real pages load their data after the window's load event.
function onLoaded(f) {
    $(window).on('load', function () { setTimeout(f, 300); });
}

// A query value, from the search part or from the hash route's query.
function q(key) {
    return new URLSearchParams(location.search || location.hash.replace(/^[^?]*/, '')).get(key) || '';
}

function h(text) {
    return $('<i>').text(text == null ? '' : text).html();
}

function goodsTable(list) {
    return '<table border="1" cellspacing="0" cellpadding="4"><tr><th>商品</th><th>价格</th><th>店铺</th></tr>' + list.map(function (g) {
        return '<tr><td><a href="/gpmall-main-web/goodslibrary/goodsDetails?goodspriceguid=' + encodeURIComponent(g.goodsPriceGuid) + '">' + h(g.name)
            + '</a></td><td>' + h(g.price) + '</td><td><a href="/gpmall-main-web/goodslibrary/goodsStore?supplierGuid=' + encodeURIComponent(g.supplierGuid) + '">'
            + h(g.supplierName) + '</a></td></tr>';
    }).join('') + '</table>';
}

$(document).ajaxError(function (e, x) {
    if (x.status == 401 && !$('#login-needed').length) {
        $('body').prepend('<p id="login-needed">未登录, 请先<a href="/gp-auth-web/#/login?origin=oauth">登录</a></p>');
    }
});
