# The sayings site: Debian's real WordPress, set up fresh on http://127.0.0.1:8080 with the category Sayings
# (term id 11) and a few sayings, then served by PHP's built-in server. Source it (. wordpress/site.sh): it
# exports WP_URL, WP_USER and WP_APP_PASSWORD for the app and the tests. Needs root.
WP_URL=http://127.0.0.1:8080/
dpkg -s wordpress mariadb-server php-cli php-mysql >/dev/null 2>&1 || {
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq wordpress mariadb-server php-cli php-mysql >/dev/null
}
service mariadb start >/dev/null
mysql -e "DROP DATABASE IF EXISTS wordpress; CREATE DATABASE wordpress;
    CREATE OR REPLACE USER wordpress@localhost IDENTIFIED BY 'sayings'; GRANT ALL ON wordpress.* TO wordpress@localhost;"
cat > /etc/wordpress/config-default.php <<'PHP'
<?php
define('DB_PASSWORD', 'sayings');
define('WP_ENVIRONMENT_TYPE', 'local');
PHP
WP_APP_PASSWORD=$(WP_URL=$WP_URL php <<'PHP'
<?php
$_SERVER['HTTP_HOST'] = '127.0.0.1:8080';
define('WP_INSTALLING', true);
function wp_new_blog_notification() {}
require '/usr/share/wordpress/wp-load.php';
require_once ABSPATH . 'wp-admin/includes/upgrade.php';
$url = rtrim(getenv('WP_URL'), '/');
wp_install('Olde Tyme Sayings', 'admin', 'admin@example.com', true, '', wp_generate_password());
update_option('siteurl', $url);
update_option('home', $url);
update_option('permalink_structure', '/%postname%/');
$wpdb->insert($wpdb->terms, ['term_id' => 11, 'name' => 'Sayings', 'slug' => 'sayings']);
$wpdb->insert($wpdb->term_taxonomy, ['term_id' => 11, 'taxonomy' => 'category', 'description' => '']);
$posts = [
    ['Waste not, want not', 'Thrift keeps the larder full.', 11],
    ['Beauty is in the eye of the beholder', '<p>Beauty is <strong>only</strong> skin deep &amp; more.</p>', 11],
    ["Don't count your chickens before they hatch", 'Wait for the eggs.', 11],
    ['a penny saved is a penny earned', 'Save your pennies.', 11],
    ['Early to bed and early to rise', 'Makes a man healthy, wealthy and wise.', 11],
    ['Zeal without knowledge is a runaway horse', 'Look before you leap.', 11],
    ['Site news', 'Not a saying.', 1],
];
foreach ($posts as [$title, $content, $category])
    wp_insert_post(['post_title' => $title, 'post_content' => $content, 'post_status' => 'publish', 'post_category' => [$category]]);
echo WP_Application_Passwords::create_new_application_password(1, ['name' => 'app'])[0];
PHP
)
pkill -f 'php -S 127.0.0.1:8080' && sleep 1
nohup php -S 127.0.0.1:8080 -t /usr/share/wordpress >/tmp/wordpress-site.log 2>&1 &
for i in $(seq 60); do curl -sf "${WP_URL}wp-json/wp/v2/posts" >/dev/null && break; sleep 1; done
export WP_URL WP_USER=admin WP_APP_PASSWORD
curl -sf "${WP_URL}wp-json/wp/v2/posts" >/dev/null
