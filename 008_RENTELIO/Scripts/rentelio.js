// The site's own page script for the knockout screens: the "valueText" binding (a drop-down's chosen text kept in
// an observable beside its value), and the page model bound from the JSON the page holds and posted back as JSON
// to its PostUrl, following the AjaxActionResult that the controller answers ("Redirect" with Url, "View" with ModelError).
ko.bindingHandlers.valueText = {
    init: function (element, valueAccessor) {
        var update = function () {
            var option = element.options[element.selectedIndex];
            valueAccessor()(option && option.value !== "" ? option.text : null);
        };
        ko.utils.registerEventHandler(element, "change", update);
        update();
    }
};

var rentelio = {
    // Makes the page's model observable and binds it to the page; returns it.
    bind: function (data, element) {
        var model = ko.mapping.fromJS(data);
        ko.applyBindings(model, element);
        return model;
    },

    // Posts the model as JSON to its PostUrl; a "View" answer shows its errors in errorsElement (default #errors).
    post: function (model, errorsElement) {
        $.ajax({
            url: ko.unwrap(model.PostUrl),
            type: "POST",
            contentType: "application/json; charset=utf-8",
            data: ko.mapping.toJSON(model),
            dataType: "json",
            success: function (result) {
                if (result.Type === "Redirect") {
                    window.location.href = result.Url;
                } else {
                    $(errorsElement || "#errors").text(result.ModelError);
                }
            },
            error: function (xhr) {
                $(errorsElement || "#errors").text(xhr.status + " " + xhr.statusText);
            }
        });
        return false;
    }
};
