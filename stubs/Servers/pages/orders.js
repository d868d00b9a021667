// Stand-in for the gov platform's order list script. It is a separate file, as on the real page, so the
// page's source holds no toolbar or row text until the list has arrived.
function filters() {
    return { pageNum: 1, pageSize: 10, orderCode: $('#orderCode').val() || '', orgName: $('#orgName').val() || '' };
}

function show(o, what) {
    var text = what == '物流信息' ? '物流信息: ' + (o.logistics || '暂无物流信息')
        : '订单 ' + o.orderCode + '　' + o.orgName + '　' + o.projectName + '　下单时间 ' + o.createTime + '　金额 ¥' + o.agreementTotal + '　商品: '
            + o.orderGoodsVOList.map(function (g) { return g.goodsName + ' × ' + g.qty + ' @ ¥' + g.finalPrice; }).join('; ');
    $('#detail').text(text);
}

// The toolbar and the table are rendered only once the list has arrived, as on the real page.
function load() {
    api('POST', '/gpmall-order/api/order/v1/supOrderList', filters()).done(function (r) {
        if (!$('#toolbar').length) {
            $('#page').html('<div id="toolbar"><button id="search-btn">高级搜索</button> <button class="el-button el-button--warning">导出</button>'
                + '<span id="search" style="display:none"> 订单编号 <input id="orderCode"> 采购单位 <input id="orgName"> <button id="query">查询</button></span></div>'
                + '<table border="1" cellspacing="0" cellpadding="4"><thead><tr><th>订单编号</th><th>采购单位</th><th>供应商</th><th>订单金额</th><th>状态</th><th>操作</th></tr></thead>'
                + '<tbody id="rows"></tbody></table><p id="detail"></p>');
        }
        $('#rows').html(r.data.data.map(function (o, i) {
            return '<tr><td>' + h(o.orderCode) + '</td><td>' + h(o.orgName) + '</td><td>' + h(o.supplierName) + '</td><td>' + h(o.agreementTotal)
                + '</td><td class="statusCol">' + h(o.statusName) + '</td><td><a href="javascript:;" class="info" data-guid="' + h(o.orderGuid)
                + '">订单详情</a> <a href="javascript:;" class="info" data-guid="' + h(o.orderGuid) + '">物流信息</a></td></tr>';
        }).join(''));
    });
}

$(document).on('click', '#search-btn', function () { $('#search').toggle(); });
$(document).on('click', '#query', load);
$(document).on('click', '.el-button--warning', function () {
    // A real download: a link to the server's CSV (a link cannot carry the header, so the token goes in the query).
    var a = $('<a download>').attr('href', '/gpmall-order/export.csv?' + $.param($.extend(filters(), { access_token: localStorage.getItem('access_token') || '' }))).appendTo('body');
    a[0].click();
    a.remove();
});
$(document).on('click', 'a.info', function () {
    var what = $(this).text();
    api('GET', '/gpmall-order/api/order/v1/orderInfo?orderGuid=' + encodeURIComponent($(this).data('guid'))).done(function (r) { show(r.data, what); });
});
onLoaded(load);
